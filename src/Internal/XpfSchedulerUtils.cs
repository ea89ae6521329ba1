/*
 * Finds a display name for the running application: the product attribute of the assembly that
 * defines the main window's type, else the entry assembly's simple name, else an empty string.
 */
using System;
using DevExpress.XtraScheduler.Native;
using System.Windows;
using System.Reflection;

namespace DevExpress.Xpf.Scheduling.Internal {
    public static class XpfSchedulerUtils {
        public static string GetApplicationName() {
            string name = "";
            try {
                if(Application.Current != null && Application.Current.MainWindow != null) {
                    Object[] attrs = Application.Current.MainWindow.GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
                    if(attrs.Length > 0)
                        name = ((AssemblyProductAttribute)attrs[0]).Product;
                }
            } catch { }
            // Exceptions from either lookup are swallowed, and an empty product name also falls
            // through to the entry assembly.
            if(name.Length == 0) {
                try {
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if(assembly != null)
                        name = assembly.GetName().Name;
                } catch {
                }
            }
            return name;
        }
    }
}
