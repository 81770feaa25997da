using LSInfoSystem90;
using System;
using static LSInfoSystem90.frmInfoHinweis;

namespace garsavan.Basics.AC.Extensions
{
	public static class clsStaticFunctionsExtension
	{
		/// <summary>
		/// Always shows an error icon with a single OK button.
		/// </summary>
		public static void nMessageBoxOk(this clsStaticFunctions f, string message, string title = "Aufgaben-Center")
		{
			f.nMessageBox(message, lsMsgButton.lsMsgBtn_OK, lsMsgImage.lsMsgImg_Error, title);
		}

		/// <summary>
		/// MessageBox with Yes and No Buttons
		/// </summary>
		/// <param name="message">Question of Messagebox, ex. Are you sure?</param>
		/// <param name="title">Title of Messagebox, ex. Information</param>
		/// <param name="defaultButton">1=Yes, 2=No, default=No</param>
		public static bool nMessageBoxYesNo(this clsStaticFunctions f, string message, string title = "Aufgaben-Center", int defaultButton = 2)
		{
			// Zero or negative values throw; 2 makes No the default, and any other positive value
			// makes Yes the default.
			if (defaultButton <= 0) throw new ArgumentOutOfRangeException(nameof(defaultButton));
			var defaultAnswer = defaultButton == 2 ? lsMsgReturn.lsMsgRet_No : lsMsgReturn.lsMsgRet_Yes;

			// Returns true only when the user answers Yes.
			return f.nMessageBox(message, lsMsgButton.lsMsgBtn_YesNo, lsMsgImage.lsMsgImg_Question, title, "", "", defaultAnswer) == lsMsgReturn.lsMsgRet_Yes;
		}
	}
}
