using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;

namespace garsavan.Basics.Sage.Install
{
    /// <summary>
    /// Class InstallHelper
    /// </summary>
    public static class InstallHelper
    {
        /// <summary>
        /// Enum ErfassungsTyp
        /// </summary>
        public enum ErfassungsTyp : int
        {
            /// <summary>
            /// The verkauf
            /// </summary>
            Verkauf = 4000,
            /// <summary>
            /// The einkauf
            /// </summary>
            Einkauf = 4100
        }

        /// <summary>
        /// Enum GridTemplate
        /// </summary>
        public enum GridTemplate : int
        {
            /// <summary>
            /// The normal
            /// </summary>
            Normal = 1,
            /// <summary>
            /// The einfach
            /// </summary>
            Einfach = 0
        }

        /// <summary>
        /// Enum GridPosType
        /// </summary>
        public enum GridPosType : int
        {
            /// <summary>
            /// The titel
            /// </summary>
            Titel = 0,
            /// <summary>
            /// The artikel
            /// </summary>
            Artikel = 1,
            /// <summary>
            /// The zwischensumme
            /// </summary>
            Zwischensumme = 2,
            /// <summary>
            /// The texte
            /// </summary>
            Texte = 3,
            /// <summary>
            /// The alternativ
            /// </summary>
            Alternativ = 4,
            /// <summary>
            /// The anzahlung fuer leistung
            /// </summary>
            AnzahlungFuerLeistung = 5,
            /// <summary>
            /// The anzahlung ohne leistung
            /// </summary>
            AnzahlungOhneLeistung = 6
        }

        /// <summary>
        /// Enum GridType
        /// </summary>
        public enum GridType : int
        {
            /// <summary>
            /// The read only
            /// </summary>
            ReadOnly = 0,
            /// <summary>
            /// The editable
            /// </summary>
            Editable = 1,
            /// <summary>
            /// The button
            /// </summary>
            Button = 4
        }

        /// <summary>
        /// Enum GridAlign
        /// </summary>
        public enum GridAlign : int
        {
            /// <summary>
            /// The left
            /// </summary>
            Left = 0,
            /// <summary>
            /// The right
            /// </summary>
            Right = 1,
        }

        /// <summary>
        /// Enum GridDataType
        /// </summary>
        public enum GridDataType : int
        {
            /// <summary>
            /// The empty
            /// </summary>
            Empty = 0,
            /// <summary>
            /// The int16
            /// </summary>
            Int16 = 2,
            /// <summary>
            /// The int32
            /// </summary>
            Int32 = 3,
            /// <summary>
            /// The single
            /// </summary>
            Single = 4,
            /// <summary>
            /// The double
            /// </summary>
            Double = 5,
            /// <summary>
            /// The currency
            /// </summary>
            Currency = 6,
            /// <summary>
            /// The string
            /// </summary>
            String = 8,
            /// <summary>
            /// The button
            /// </summary>
            Button = 20
        }

        /// <summary>
        /// Adds the belegerfassung grid field.
        /// </summary>
        /// <param name="mandant">The mandant.</param>
        /// <param name="erfassungstyp">The erfassungstyp.</param>
        /// <param name="gridTemplate">The grid template.</param>
        /// <param name="gridPosType">Type of the grid position.</param>
        /// <param name="gridField">The grid field.</param>
        /// <param name="gridRow">The grid row.</param>
        /// <param name="gridLeft">The grid left.</param>
        /// <param name="gridWidth">Width of the grid.</param>
        /// <param name="gridType">Type of the grid.</param>
        /// <param name="gridAlign">The grid align.</param>
        /// <param name="belegkennzeichen">The belegkennzeichen.</param>
        public static void AddBelegerfassungGridField(Mandant mandant, ErfassungsTyp erfassungstyp, GridTemplate gridTemplate, GridPosType gridPosType, string gridField, int gridRow, int gridLeft, int gridWidth, GridType gridType, GridAlign gridAlign, string belegkennzeichen = "*", string gridFormat = null, int gridCanGrow = 0)
        {
            // The row for the requested position type is always written first, before any copies.
            AddGridField(mandant, erfassungstyp, gridTemplate, gridPosType, gridField, gridRow, gridLeft, gridWidth, gridType, gridAlign, belegkennzeichen, gridFormat, gridCanGrow);

            if (gridPosType == GridPosType.Artikel)
            {
                // For article rows the same field is also written for position types 20 to 26,
                // seven extra rows per call with identical layout.
                for (int i = 20; i <= 26; i++)
                {
                    AddGridField(mandant, erfassungstyp, gridTemplate, i, gridField, gridRow, gridLeft, gridWidth, gridType, gridAlign, belegkennzeichen, gridFormat, gridCanGrow);
                }
            }

            if (gridPosType == GridPosType.Alternativ)
            {
                // Alternative rows are likewise copied to position types 40 to 46.
                for (int i = 40; i <= 46; i++)
                {
                    AddGridField(mandant, erfassungstyp, gridTemplate, i, gridField, gridRow, gridLeft, gridWidth, gridType, gridAlign, belegkennzeichen, gridFormat, gridCanGrow);
                }
            }
        }

        /// <summary>
        /// gridPosType is taken as object so both enum values and the raw numbers 20 to 26 and 40
        /// to 46 can be passed in.
        /// </summary>
        private static void AddGridField(Mandant mandant, ErfassungsTyp erfassungstyp, GridTemplate gridTemplate, object gridPosType, string gridField, int gridRow, int gridLeft, int gridWidth, GridType gridType, GridAlign gridAlign, string belegkennzeichen, string gridFormat, int gridCanGrow)
        {
            // A plain insert with no existence check, so running it twice for the same key either
            // duplicates the row or fails on a key constraint, and the installer should only call
            // it once per field.
            var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand($@"
insert into KHKBelegerfassungGridField (Erfassungstyp, GridTemplate, GridPosType, GridRow, GridLeft, Belegkennzeichen, GridField, GridWidth, GridFormat, GridType, GridAlign, GridCanGrow) 
Values (@Erfassungstyp, @GridTemplate, @GridPosType, @GridRow, @GridLeft, @Belegkennzeichen, @GridField, @GridWidth, @GridFormat, @GridType, @GridAlign, @GridCanGrow)");
            // Enum and int values are bound as short, so row, left and width must fit in the range
            // -32768 to 32767.
            cmd.AppendInParameter("Erfassungstyp", typeof(short), erfassungstyp);
            cmd.AppendInParameter("GridTemplate", typeof(short), gridTemplate);
            cmd.AppendInParameter("GridPosType", typeof(short), gridPosType);
            cmd.AppendInParameter("GridRow", typeof(short), gridRow);
            cmd.AppendInParameter("GridLeft", typeof(short), gridLeft);
            // The default "*" is used when no specific document code is given.
            cmd.AppendInParameter("Belegkennzeichen", typeof(string), belegkennzeichen);
            cmd.AppendInParameter("GridField", typeof(string), gridField);
            cmd.AppendInParameter("GridWidth", typeof(short), gridWidth);
            // A null format is passed through as given; the default argument is null.
            cmd.AppendInParameter("GridFormat", typeof(string), gridFormat);
            cmd.AppendInParameter("GridType", typeof(short), gridType);
            cmd.AppendInParameter("GridAlign", typeof(short), gridAlign);
            cmd.AppendInParameter("GridCanGrow", typeof(short), gridCanGrow);

            cmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Adds the belegerfassung grid data.
        /// </summary>
        /// <param name="mandant">The mandant.</param>
        /// <param name="erfassungstyp">The erfassungstyp.</param>
        /// <param name="gridField">The grid field.</param>
        /// <param name="gridDataType">Type of the grid data.</param>
        /// <param name="belegkennzeichen">The belegkennzeichen.</param>
        public static void AddBelegerfassungGridData(Mandant mandant, ErfassungsTyp erfassungstyp, string gridField, GridDataType gridDataType, string belegkennzeichen = "*")
        {
            // Same insert-only behaviour as the grid field; the data type row is keyed by entry
            // type, field and document code.
            var strSql = "insert into KHKBelegerfassungGridData (Erfassungstyp, GridField, Belegkennzeichen, GridDataType) Values (@Erfassungstyp, @GridField, @Belegkennzeichen, @GridDataType)";
            var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(strSql);
            cmd.AppendInParameter("Erfassungstyp", typeof(short), erfassungstyp);
            cmd.AppendInParameter("GridField", typeof(string), gridField);
            cmd.AppendInParameter("Belegkennzeichen", typeof(string), belegkennzeichen);
            cmd.AppendInParameter("GridDataType", typeof(short), gridDataType);

            cmd.ExecuteNonQuery();
        }
    }
}
