using System;

namespace CalteRex
{
   public class Connexion : IExceSmtp
    {
        static OCS.DataConnectionOCS _con;
        /// <summary>
        /// Created lazily on first use and shared by every Connexion instance and static caller.
        /// </summary>
        static public OCS.DataConnectionOCS Connection
        {
            get
            {
                return _con ?? (_con = new OCS.DataConnectionOCS());
            }            
        }
                
        public void execCommand(string smtp)
        {
            
            // Any exception from Exec is passed on, so try blocks around execCommand see a failed
            // script and don't record it.
            try
            {
                Connection.Exec(smtp);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
   public interface IExceSmtp
    {
        void execCommand(string smtp);
    }

}
