/*
 * Bindable pair of username and password strings, both starting empty rather than null, with
 * changes going through the inherited SetProperty.
 */
using QUAVERIA.App.Portable.Helpers;

namespace QUAVERIA.App.Portable.Models
{
    public class LoginData : BaseDataObject
    {
        string username = string.Empty;
        public string Username 
        { 
            get { return username; }
            set { SetProperty(ref username, value); }
        }

        string password = string.Empty;
        public string Password 
        { 
            get { return password; }
            set { SetProperty(ref password, value); }
        }
    }
}
