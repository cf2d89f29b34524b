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
