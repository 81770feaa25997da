/*
 * Row holding the console's machine address.
 */
namespace SelsaRen.Backup.CentralRepositoryDatabase
{
	public class console
	{
		public int console_id { get; set; }
		public string machine_address { get; set; }
	}
}
