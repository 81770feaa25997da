/*
 * Supplies sample geographic points, each a latitude, longitude and integer value: Create returns
 * nine scattered points, and CreateForClusterization returns four dense groups of points with
 * Value 1. The file also declares a five-level Priority enum.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Previews.Data {
	public class GeoPointData {
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public int Value { get; set; }
		public static List<GeoPointData> Create() {
			return new List<GeoPointData>() {
				new GeoPointData() { Latitude = 0.0, Longitude = 0.0, Value = 1 },
				new GeoPointData() { Latitude = 70.0, Longitude = -60.0, Value = 2 },
				new GeoPointData() { Latitude = -60.0, Longitude = 65.0, Value = 3 },
				new GeoPointData() { Latitude = 0.0, Longitude = -50.0, Value = 4 },
				new GeoPointData() { Latitude = 40.0, Longitude = 30.0, Value = 5 },
				new GeoPointData() { Latitude = 0.0, Longitude = 55.0, Value = 6 },
				new GeoPointData() { Latitude = -70.0, Longitude = -70.0, Value = 7 },
				new GeoPointData() { Latitude = 65.0, Longitude = -60.0, Value = 8 },
				new GeoPointData() { Latitude = 60.0, Longitude = 70.0, Value = 9 }
			};
		}
		/// <summary>
		/// Builds 1334 points (2 + 12 + 120 + 1200) starting at (40,40), (-40,40), (40,-40) and
		/// (-40,-40); each group has ten times the points at one tenth the diagonal step, so all
		/// four span about 0.1 to 0.12 degrees, e.g. the last ends at -40 + 1199 * 0.0001 =
		/// -39.8801.
		/// </summary>
		public static List<GeoPointData> CreateForClusterization() {
			List<GeoPointData> data = new List<GeoPointData>();
			for(int i = 0; i < 2; i++) {
				data.Add(new GeoPointData() { Latitude = 40 + i * 0.1, Longitude = 40 + i * 0.1, Value = 1 });
			}
			for(int i = 0; i < 12; i++) {
				data.Add(new GeoPointData() { Latitude = -40 + i * 0.01, Longitude = 40 + i * 0.01, Value = 1 });
			}
			for(int i = 0; i < 120; i++) {
				data.Add(new GeoPointData() { Latitude = 40 + i * 0.001, Longitude = -40 + i * 0.001, Value = 1 });
			}
			for(int i = 0; i < 1200; i++) {
				data.Add(new GeoPointData() { Latitude = -40 + i * 0.0001, Longitude = -40 + i * 0.0001, Value = 1 });
			}
			return data;
		}
	}
	/// <summary>
	/// Members take the default values 0 through 4 in declaration order, so Low compares below
	/// High.
	/// </summary>
	public enum Priority {
		Low,
		BelowNormal,
		Normal,
		AboveNormal,
		High
	}
}
