/*
 * Wires ASP.NET application and session events: application start loads parameters once, and each
 * session start checks a license key and, on success, stores "licensed" in shared application
 * state. A small factory class creates instances of the application class.
 */
namespace ASP {
    using System;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.SessionState;
    
    
    [CompilerGlobalScopeAttribute()]
    public class global_asax : HttpApplication {
        /// <summary>
        /// Static, so the first constructed instance sets it; nothing shown reads it afterward.
        /// </summary>
        private static bool __initialized;
        private void Application_Start(object sender, EventArgs e) {
            Lorvanex.Objects.AppParameter.IniParameters();
        }

        private void Application_End(object sender, EventArgs e) {
        }

        private void Application_Error(object sender, EventArgs e) {
        }

        private void Session_Start(object sender, EventArgs e) {
            // A failed check leaves the flag untouched; it is never reset to false, so an earlier
            // "true" persists.
            if (Lorvanex.Modules.License.ValidateKey()) {
	    // Sessions can start concurrently, so writes to Application state are serialized; UnLock
	    // must follow or other requests wait.
	    Application.Lock();
	    Application["licensed"] = "true";
	    Application.UnLock();}
        }

        private void Session_End(object sender, EventArgs e) {
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        public global_asax() {
            if ((global_asax.__initialized == false)) {
                global_asax.__initialized = true;
            }
        }
        protected DefaultProfile Profile {
            get {
                // The cast throws if the context's profile is not a DefaultProfile.
                return ((DefaultProfile)(this.Context.Profile));
            }
        }
    }
}


namespace __ASP {
    using System;
    using System.Runtime.CompilerServices;
    
    
    internal class FastObjectFactory_app_global_asax {
        private FastObjectFactory_app_global_asax() {
        }
        private static object Create_ASP_global_asax() {
            object instance = new ASP.global_asax();
            return instance;
        }
    }
}
