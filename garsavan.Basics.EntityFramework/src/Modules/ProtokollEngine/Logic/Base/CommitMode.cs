namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
    {
    /// <summary>
    /// Beim Hinzufügen der Protokoll-Zeilen gibt es die Option, sie direkt in die Datenbank einschreiben zu lassen
    /// ODER bis zum Commit zu warten. Letzteres ist besser, falls sich der Anwender noch umentscheidet.
    /// 
    /// Bsp: Ich möchte einen Job rückgängig machen.
    /// => Ich muss also nicht alle Protokollausgaben extra löschen, wenn ich sie nicht direkt niederschreibe
    /// => Ich muss aber die normale Datenbanktransaktion beenden.
    /// </summary>
    public enum CommitMode
        {
        /// <summary>
        /// Zeilen werden direkt in die DB geschrieben
        /// </summary>
        Direct = 0,  // Zeilen werden direkt in die DB geschrieben

        /// <summary>
        /// Fliegt ein Commit-Fehler, geht ggf. die Zeile verloren.
        /// Aber das Hinzufügen ist sehr viel schneller (ist
        /// wie jinja2 - wird als Buffer gecacht und erst gezogen,
        /// wenn man es braucht).
        /// </summary>
        OnCommit = 1 // Zeilen warten bis Commit
        }
    }
