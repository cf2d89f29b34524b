using Microsoft.AspNetCore.Identity;

namespace DorroRel.Security
{
    /// <summary>
    /// An account of the program; roles are kept as role claims.
    /// </summary>
    public class ApplicationUser : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
