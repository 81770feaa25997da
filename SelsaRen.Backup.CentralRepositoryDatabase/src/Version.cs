/*
 * Row holding the stored application version number.
 */
namespace SelsaRen.Backup.CentralRepositoryDatabase
{
	public class version
	{
		public int version_id { get; set; }
		public int app_version { get; set; }
	}
}
