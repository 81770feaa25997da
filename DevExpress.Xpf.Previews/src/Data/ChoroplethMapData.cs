/*
 * Supplies fixed sample rows that pair a country name with an actual and a target integer value,
 * rebuilt as a new list on each call to Create.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Previews.Data {
	public class ChoroplethMapData {
		public string Country { get; set; }
		public int Actual { get; set; }
		public int Target { get; set; }
		public static List<ChoroplethMapData> Create() {
			// Target is 5 in every row while Actual runs 1 to 9, so four rows fall below the
			// target, one equals it and four exceed it.
			return new List<ChoroplethMapData>() {
				new ChoroplethMapData() { Country = "Russia", Actual=1, Target=5 },
				new ChoroplethMapData() { Country="Canada", Actual=2, Target=5 },
				new ChoroplethMapData() { Country="China", Actual=3, Target=5 },
				new ChoroplethMapData() { Country="United States", Actual=4, Target=5 },
				new ChoroplethMapData() { Country="Brazil", Actual=5, Target=5 },
				new ChoroplethMapData() { Country="Australia", Actual=6, Target=5 },
				new ChoroplethMapData() { Country="Argentina", Actual=7, Target=5 },
				new ChoroplethMapData() { Country="India", Actual=8, Target=5 },
				new ChoroplethMapData() { Country="Kazakhstan", Actual=9, Target=5 }
			};
		}
	}
}
