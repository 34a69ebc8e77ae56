/*
 * Builds the main form and turns its closing into ExitRequested. StartAsync runs schema update and
 * database settings on a worker task, waits at most 2000 ms, reports the outcome on the form, and
 * then shows the form either way.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace CalteRex
{
    internal class MainProgram
    {
        Form1 _mainForm;
        public event EventHandler<EventArgs> ExitRequested;

        public MainProgram()
        {
            this._mainForm = new Form1();
            // Program listens to ExitRequested to end the message loop, so closing this form ends
            // the application.
            this._mainForm.FormClosed += (sender, e) => this.OnExitRequested(EventArgs.Empty);
        }
        protected virtual void OnExitRequested(EventArgs e)
        {
            this.ExitRequested?.Invoke(this,e);
        }

        public async Task StartAsync()
        {
            var initTask = this.InitialzeAsync();
            var timeOut = 2000;
            // On timeout the initialisation task keeps running in the background; the form is
            // shown while scripts may still be executing.
            if (await Task.WhenAny(initTask, Task.Delay(timeOut)) == initTask)
            {
                // Result does not block here because WhenAny returned the completed task. A faulted
                // initialisation is logged as an anomaly.
                if(!initTask.IsFaulted && initTask.Result) _mainForm.AddLog("Database access successfull.");
                else _mainForm.AddLog("Initialisation de la base de donnée a rencontré une annomalie.");
            }
            else
            {
                _mainForm.SetMessege("TimeOut occured. Check database connexion.");
            }
            this._mainForm.Show();
        }

        public async Task<bool> InitialzeAsync()
        {
            bool resulta = true;
            // The result is true only when MAjDatabaseSchema succeeded. An exception from
            // ApplyDataBaseSettings faults the task, which StartAsync reports as an anomaly when
            // it happens before the timeout.
            return await Task.Factory.StartNew<bool>(() =>
            {
                ProcedureInitializer p = new ProcedureInitializer();
                resulta &= p.MAjDatabaseSchema();
                p.ApplyDataBaseSettings();
                return resulta;
            });
        }
        
    }
}
