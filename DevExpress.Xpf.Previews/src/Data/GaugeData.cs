/*
 * Supplies ten fixed sample rows, each with three text dimensions, two integer measures and a
 * target measure; Create returns a new list on each call.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Previews.Data {
	public class GaugeData {
		public string Dim1 { get; set; }
		public string Dim2 { get; set; }
		public string Dim3 { get; set; }
		public int Mes1 { get; set; }
		public int Mes2 { get; set; }
		public int TargetMes { get; set; }
		public static List<GaugeData> Create() {
			// Rows form two groups of five under Delta1 and Delta2, keyed A to E by Dim2, with
			// Dim3 the same everywhere and TargetMes 5 throughout. Mes1 falls by two per row in
			// both groups (10 to 2, then 9 to 1), while Mes2 falls by one (7 to 3, then 0 to -4),
			// so only the Delta2 group reaches zero and below.
			return new List<GaugeData>() {
				new GaugeData() { Dim1="Delta1", Dim2="A", Dim3="subdimension", Mes1=10, Mes2=7, TargetMes=5 },
				new GaugeData() { Dim1="Delta1", Dim2="B", Dim3="subdimension", Mes1=8, Mes2=6, TargetMes=5 },
				new GaugeData() { Dim1="Delta1", Dim2="C", Dim3="subdimension", Mes1=6, Mes2=5, TargetMes=5 },
				new GaugeData() { Dim1="Delta1", Dim2="D", Dim3="subdimension", Mes1=4, Mes2=4, TargetMes=5 },
				new GaugeData() { Dim1="Delta1", Dim2="E", Dim3="subdimension", Mes1=2, Mes2=3, TargetMes=5 },
				new GaugeData() { Dim1="Delta2", Dim2="A", Dim3="subdimension", Mes1=9, Mes2=0, TargetMes=5 },
				new GaugeData() { Dim1="Delta2", Dim2="B", Dim3="subdimension", Mes1=7, Mes2=-1, TargetMes=5 },
				new GaugeData() { Dim1="Delta2", Dim2="C", Dim3="subdimension", Mes1=5, Mes2=-2, TargetMes=5 },
				new GaugeData() { Dim1="Delta2", Dim2="D", Dim3="subdimension", Mes1=3, Mes2=-3, TargetMes=5 },
				new GaugeData() { Dim1="Delta2", Dim2="E", Dim3="subdimension", Mes1=1, Mes2=-4, TargetMes=5 },
			};
		}
	}
}
