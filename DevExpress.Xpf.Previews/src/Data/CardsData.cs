/*
 * Supplies a fixed sample set of six rows, each pairing a text label with two integer measures;
 * Create builds a new list on every call, so a caller that changes it does not affect later calls.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Previews.Data {
	public class CardsData {
		public string Dim { get; set; }
		public int Mes1 { get; set; }
		public int Mes2 { get; set; }
		public static List<CardsData> Create() {
			return new List<CardsData>() {
				new CardsData() { Dim = "Dimension1", Mes1 = 14, Mes2 = 8 },
				new CardsData() { Dim = "Dimension2", Mes1 = 6, Mes2 = 15 },
				new CardsData() { Dim = "Dimension3", Mes1 = 13, Mes2 = 17 },
				new CardsData() { Dim = "Dimension4", Mes1 = 10, Mes2 = 18 },
				new CardsData() { Dim = "Dimension5", Mes1 = 25, Mes2 = 12 },
				new CardsData() { Dim = "Dimension6", Mes1 = 22, Mes2 = 14 }
			};
		}
	}
}
