/*
 * Supplies a fixed sample table of thirty rows, each with four text dimension fields and one
 * integer measure, laid out as a complete hierarchy for grouping or pivoting; Create returns a new
 * list on every call.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Previews.Data {
	public class PiePivotData {
		public string Dim1 { get; set; }
		public string Dim2 { get; set; }
		public string Dim3 { get; set; }
		public string Dim4 { get; set; }
		/// <summary>
		/// In the sample rows Mes equals the row's one-based position in the list, so values run 1
		/// to 30 with no repeats.
		/// </summary>
		public int Mes { get; set; }
		public static List<PiePivotData> Create() {
			return new List<PiePivotData>() {
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="I", Dim4="A", Mes=1 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="I", Dim4="B", Mes=2 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="I", Dim4="C", Mes=3 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="I", Dim4="D", Mes=4 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="I", Dim4="E", Mes=5 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="II", Dim4="A", Mes=6 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="II", Dim4="B", Mes=7 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="II", Dim4="C", Mes=8 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="II", Dim4="D", Mes=9 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="II", Dim4="E", Mes=10 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="III", Dim4="A", Mes=11 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="III", Dim4="B", Mes=12 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="III", Dim4="C", Mes=13 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="III", Dim4="D", Mes=14 },
				new PiePivotData() { Dim1="Dimesion 1", Dim2="subdimension", Dim3="III", Dim4="E", Mes=15 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="I", Dim4="A", Mes=16 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="I", Dim4="B", Mes=17 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="I", Dim4="C", Mes=18 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="I", Dim4="D", Mes=19 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="I", Dim4="E", Mes=20 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="II", Dim4="A", Mes=21 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="II", Dim4="B", Mes=22 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="II", Dim4="C", Mes=23 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="II", Dim4="D", Mes=24 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="II", Dim4="E", Mes=25 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="III", Dim4="A", Mes=26 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="III", Dim4="B", Mes=27 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="III", Dim4="C", Mes=28 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="III", Dim4="D", Mes=29 },
				new PiePivotData() { Dim1="Dimesion 2", Dim2="subdimension", Dim3="III", Dim4="E", Mes=30 }
			};
		}
	}
}
