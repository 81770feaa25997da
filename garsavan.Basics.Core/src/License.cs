/*
 * Serializable list of license entries, each holding a key, two timestamps and a data string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace garsavan.Basics.Core
{
    #region License-Typen

    [Serializable]
	public class LicenseList : List<LicenseData>
	{
	}

	[Serializable]
	public class LicenseData
	{
		public string Key { get; set; }
		public DateTime Datum1 { get; set; }
		public DateTime Datum2 { get; set; }
		public string Data { get; set; }
	}

    #endregion
}
