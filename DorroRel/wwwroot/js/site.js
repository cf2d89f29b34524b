// Shared page script: Setup/Install script buttons.
function antiForgeryToken() {
    return $('input[name="__RequestVerificationToken"]').first().val();
}

$(document).on('click', '.run-script', function () {
    var button = $(this);
    var result = button.siblings('.script-result').text('running...');
    $.post(button.data('url'), { ScriptFileName: button.data('script'), __RequestVerificationToken: antiForgeryToken() })
        .done(function (text) { result.text(text).toggleClass('text-success', text === 'OK').toggleClass('text-danger', text !== 'OK'); })
        .fail(function (xhr) { result.text(xhr.status + ' ' + xhr.statusText).addClass('text-danger'); });
});

// Shared list pages: a list container (.crud-list) holds the list partial, and an edit dialog
// holds a form (.crud-form, data-list naming the container). Rows link to the GET _XxxEdit JSON
// (data-edit-url) or carry the record (data-edit-record), with the dialog in data-modal; delete
// links carry data-delete-url. Every save and delete answer is the list partial, swapped in.
function fillForm(form, record) {
    form.find('[name]').not('[name="__RequestVerificationToken"], [data-fixed]').each(function () {
        var input = $(this), value = null;
        // Json() camel-cases the names (ID -> id), the inputs are PascalCase.
        $.each(record || {}, function (key, val) { if (key.toLowerCase() === input.attr('name').toLowerCase()) value = val; });
        if (input.is(':checkbox')) input.prop('checked', value === true);
        // A new record's lists start at their first item, as the browser shows them.
        else if (input.is('select') && !record) input.prop('selectedIndex', 0);
        else input.val(value === null ? '' : value);
    });
}

$(document).on('click', '[data-edit-url], [data-edit-record]', function (e) {
    e.preventDefault();
    var link = $(this), modal = $(link.data('modal'));
    var show = function (record) { fillForm(modal.find('form.crud-form'), record); modal.modal('show'); };
    if (link.is('[data-edit-record]')) show(link.data('edit-record'));
    else $.getJSON(link.data('edit-url')).done(show);
});

// "Add new" opens the dialog through data-toggle: it starts empty.
$(document).on('show.bs.modal', '.modal', function (e) {
    if (e.relatedTarget && $(e.relatedTarget).is('[data-toggle="modal"]')) fillForm($(this).find('form.crud-form'), null);
});

$(document).on('submit', 'form.crud-form', function (e) {
    e.preventDefault();
    var form = $(this);
    $.post(form.attr('action'), form.serialize()).done(function (html) {
        $(form.data('list')).html(html);
        form.closest('.modal').modal('hide');
    });
});

// Delete links carry data-delete-url; hand-compiled lists carry a bare × in the last cell of each
// row instead, whose URL is the list container's data-delete-base followed by the row's data-record.
$(document).on('click', '[data-delete-url], .crud-list[data-delete-base] tr[data-record] > td:last-child > a', function (e) {
    e.preventDefault();
    var link = $(this), list = link.closest('.crud-list');
    var url = link.is('[data-delete-url]') ? link.data('delete-url') : list.data('delete-base') + link.closest('tr').data('record');
    $.ajax({ url: url, type: 'DELETE', headers: { RequestVerificationToken: antiForgeryToken() } })
        .done(function (html) { list.html(html); });
});

// A pencil in a row of a list container with data-edit-base opens the edit page of the row's record.
$(document).on('click', '.crud-list[data-edit-base] tr[data-record] .fa-pencil', function () {
    location.href = $(this).closest('.crud-list').data('edit-base') + $(this).closest('tr').data('record');
});

// The files of a document (Archiving/DocLinks/LinkDocuments, whose query string names the document):
// each row's data-id is the file name, URL-encoded. The name opens the file; Rename and Delete
// answer with the list, shown in the table's place.
$(document).on('click', 'tr[data-id]:has(a[title="Rename"]) a', function () {
    var link = $(this), id = link.closest('tr').attr('data-id'), list = link.closest('table').parent();
    var url = function (action) { return action + location.search + '&FileName=' + id; };
    var name = decodeURIComponent(id.replace(/\+/g, ' ')), show = function (html) { list.html(html); };
    if (link.is('[title="Rename"]')) {
        var newName = prompt('New name of ' + name, name);
        if (newName !== null) $.post(url('RenameFile'), { NewFileName: newName, __RequestVerificationToken: antiForgeryToken() }).done(show);
    } else if (link.is('[title="Delete"]')) {
        if (confirm('Delete ' + name + '?')) $.ajax({ url: url('DeleteFile'), type: 'DELETE', headers: { RequestVerificationToken: antiForgeryToken() } }).done(show);
    } else location.href = url('DocumentFile');
});
