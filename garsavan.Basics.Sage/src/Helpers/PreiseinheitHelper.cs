/*
 * Maps a price unit, given either as code 1 to 6 or as its power of ten from 1 to 100000, to the
 * short code.
 */
namespace garsavan.Basics.Sage.Helpers
{
    public static class PreiseinheitHelper
    {
        /// <summary>
        /// Example: 1000 and 4 both give 4. Zero, negative numbers and every other value fall back
        /// to 1.
        /// </summary>
        public static short GetSagePreiseinheit(int preiseinheit)
        {
            switch (preiseinheit)
            {
                case 1:
                    return 1;
                case 2:
                case 10:
                    return 2;
                case 3:
                case 100:
                    return 3;
                case 4:
                case 1000:
                    return 4;
                case 5:
                case 10000:
                    return 5;
                case 6:
                case 100000:
                    return 6;
                default:
                    return 1;
            }
        }
    }
}
