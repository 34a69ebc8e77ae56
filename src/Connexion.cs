namespace CalteRex
{
   public class Connexion : IExecStmt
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
                
        public void execCommand(string stmt)
        {
            
            // Any exception from Exec is passed on, so try blocks around execCommand see a failed
            // script and don't record it.
            Connection.Exec(stmt);
        }
    }
   public interface IExecStmt
    {
        void execCommand(string stmt);
    }

}
