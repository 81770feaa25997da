/*
 * Settings for a material feedback with no values beyond BaseSettings; only the type is fixed to
 * Material.
 */
namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings
{
    public class MaterialSettings : BaseSettings
    {
        public MaterialSettings(int beleghandle, int belegpositionshandle)
            : base(beleghandle, belegpositionshandle, PPS.RueckmeldeTyp.Material)
        { }
    }
}
