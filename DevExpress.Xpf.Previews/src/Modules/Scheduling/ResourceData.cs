/*
 * Describes one scheduler resource, with a caption, an id and a color held as a long, as a POCO
 * view model made through Create.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class ResourceData {
		public static ResourceData Create() {
			return ViewModelSource.Create<ResourceData>(() => new ResourceData());
		}
		protected ResourceData() { }
		public virtual string Caption { get; set; }
		public virtual int Id { get; set; }
		public virtual long Color { get; set; }
	}
}
