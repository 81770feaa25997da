/*
 * Pairs any object with a changeable selection flag. The object is fixed once constructed.
 */
namespace SelsaRen.Backup.UI.Forms
{
    public class SelectableObject
    {
        public bool Selected { get; set; }
        public object Obj { get; private set; }
        public SelectableObject(bool selected, object obj)
        {
            Selected = selected;
            Obj = obj;
        }
        public string ObjToString
        {
            get
            {
                // Throws if the object passed in was null.
                return Obj.ToString();
            }
        }
    }
}
