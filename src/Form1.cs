/*
 * Shows test information about the running build and its resource manifests, and gives MainProgram
 * a status label and a log box to write to. The first button fills three labels: the executing
 * assembly's version, a line for each library's database manifest, and the MatchAssembly result
 * for each manifest XML entry. The second button runs the database settings again.
 */
using ClassLibrary1;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace CalteRex
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();    
        }
       
        public void SetMessege(string message)
        {
            this.lblMessageApp.Text = message;
        }

        private Version GetRunningVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;            
        }


        private void button1_Click(object sender, EventArgs e)
        {
            // GetRunningVersion reads the version of the executing assembly, which is the one
            // holding Form1.
            this.label2.Text = this.GetRunningVersion().ToString();
            // The text is empty when no library carries a database manifest. Entries are joined
            // with "\n\r".
            label4.Text = AssemblyRessourceManifest.RessourceManifest.GetAssemblyDatabaseManifest().Select(a => string.Format("n:{0} - v:{1} : {2}", a.assembly.GetName().Name, a.assembly.GetName().Version, a.xmldata)).DefaultIfEmpty(string.Empty).Aggregate<string>((i, j) => { return i + "\n\r" + j; });
            // Built like label4: one MatchAssembly result for each manifest XML entry, joined the
            // same way, and empty when there are none.
            label3.Text = AssemblyRessourceManifest.RessourceManifest.GetAssemblyDatabaseManifestXML().Select(T => AssemblyRessourceManifest.RessourceManifest.MatchAssembly(T.assembly, T.xelement)).DefaultIfEmpty(string.Empty).Aggregate<string>((i, j) => { return i + "\n\r" + j; });
            label5.Text = new Class1("HELLO WORLD").ToString();                        
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // This runs on the UI thread, so the form does not respond until every pending script
            // has run. Its exceptions are not caught here.
            new ProcedureInitializer().ApplyDataBaseSettings();
        }
        public Task InitializeAsync()
        {
            return Task.Delay(100);
        }
        public void AddLog(string message)
        {
            // AppendText adds no separator, so callers must supply their own line breaks.
            this.RTB_LOG.AppendText(message);
            
        }
    }
}
