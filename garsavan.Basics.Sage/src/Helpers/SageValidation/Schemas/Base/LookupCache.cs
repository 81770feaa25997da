/*
 * Keeps the user names of all employees of one company in a list. The list is filled once, in the
 * constructor, so employees added later appear only in a new instance.
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base
{
    public class LookupCache
    {
        private readonly Mandant _mandant;

        public List<string> Mitarbeiter { get; set; }

        public LookupCache(Mandant mandant)
        {
            _mandant = mandant;
            LoadCache();
        }

        private void LoadCache()
        {
            Mitarbeiter = _mandant.MainDevice.Entities.Mitarbeiter.GetList(_mandant.Id)
                .Select(x => x.UserName).ToList();
        }
    }
}
