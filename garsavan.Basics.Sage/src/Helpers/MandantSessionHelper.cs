/*
 * Opens a Sage Office Line session with name and password credentials and creates a Mandant from
 * it. Both objects are either held together in a disposable instance or, through the static
 * factories, only the Mandant is returned. An instance owns both objects, and Dispose releases the
 * Mandant before the Session.
 */
using Sagede.Core.Tools;
using Sagede.OfficeLine.Engine;
using System;


namespace garsavan.Basics.Sage.Helpers
{
	/// <summary>
	/// Stellt eine Verbindung zur ABF5 Datenbank mit dem Default DemoMandant her.
	/// </summary>
	public class MandantSessionHelper : IDisposable {
        public Session Session { get; private set; }

        public Mandant Mandant { get; private set; }

        public MandantSessionHelper(string datasource, string user, string pw, short mandantId) {
            // Uses the Abf application token; the second constructor lets the caller choose the
            // token.
            Session = ApplicationEngine.CreateSession(datasource, Sagede.OfficeLine.Shared.ApplicationToken.Abf, null, new NamePasswordCredential(user, pw));
            Mandant = Session.CreateMandant(mandantId);

        }

        public MandantSessionHelper(string datasource, string user, string pw, short mandantId, Sagede.OfficeLine.Shared.ApplicationToken token)
        {
            Session = ApplicationEngine.CreateSession(datasource, token, null, new NamePasswordCredential(user, pw));
            Mandant = Session.CreateMandant(mandantId);
        }

        /// <summary>
        /// Only the Mandant is returned; the session created here is not stored anywhere in this
        /// class.
        /// </summary>
        public static Mandant CreateMandant(string datasource, string user, string pw, short mandantId)
        {

            Session session = ApplicationEngine.CreateSession(datasource, Sagede.OfficeLine.Shared.ApplicationToken.Abf, null, new NamePasswordCredential(user, pw));
           return session.CreateMandant(mandantId);



        }

        public static Mandant CreateMandantDemo()
        {


            return CreateMandant("OLDemoReweAbfD", "Sage", "", 123);


        }


        #region IDisposable Member

        /// <summary>
        /// The nested finally blocks dispose the Session even if disposing the Mandant throws. Both
        /// properties are then cleared, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose() {
			try {
				if(Mandant != null)
					Mandant.Dispose();

			}
			finally {
				try {
					if(Session != null)
						Session.Dispose();
				}
				finally {
					Mandant = null;
					Session = null;
				}
			}
        }

        #endregion
    }
}
