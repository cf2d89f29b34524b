/*
 * Configures and starts the web host. The static App values come first, from the content root and
 * configuration. Entity Framework with Identity, the login cookie path, an email sender and MVC
 * are registered next. The request pipeline and the two routes are set up last.
 */
using System;
using DorroRel;
using DorroRel.Data;
using DorroRel.Security;
using DorroRel.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

var builder = WebApplication.CreateBuilder(args);

// These are set before LoadSettings runs and before the DbContext options read
// App.ConnectionString.
App.PhysicalDirSourceRoot = builder.Environment.ContentRootPath;
App.ConnectionString = builder.Configuration.GetConnectionString("DefaultConnection");
App.LoadSettings();

builder.Services.AddDbContext<ApplicationDbContext>(options =>
    options.UseMySql(App.ConnectionString, new MariaDbServerVersion(new Version(10, 11))));
builder.Services.AddIdentity<ApplicationUser, IdentityRole>()
    .AddEntityFrameworkStores<ApplicationDbContext>()
    .AddDefaultTokenProviders();
builder.Services.ConfigureApplicationCookie(options => options.LoginPath = "/Account/Login");
builder.Services.AddTransient<IEmailSender, EmailSender>();
builder.Services.AddControllersWithViews();

var app = builder.Build();

app.UseStaticFiles();
app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();

// The area route is mapped first, so a URL whose first segment names an existing area matches it
// before the default route.
app.MapControllerRoute("areas", "{area:exists}/{controller=Home}/{action=Index}/{id?}");
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

app.Run();

public partial class Program { }
