// Stand-in for the outside library's licence server: it grants no licence to anyone.
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Utils.About {
	public class DX_WPF_LicenseProvider : LicenseProvider {
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			if(allowExceptions)
				throw new LicenseException(type, instance, "No licence is available for " + type + ".");
			return null;
		}
	}
}
