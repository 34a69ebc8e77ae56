/*
 * Sets up WinForms and runs a message loop with no main form. MainProgram starts through
 * HandleExceptions, and the loop ends when the form's closing raises ExitRequested or when startup
 * throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CalteRex
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static Task Main()
        {            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Installed before StartAsync, so its awaits resume on this UI thread, where the form
            // is created and shown.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var p = new MainProgram();
            p.ExitRequested+=new EventHandler<EventArgs>(p_ExitRequested);
            HandleExceptions(p.StartAsync());
            Application.Run();
            return Task.CompletedTask;
        }

        static void p_ExitRequested(object sender, System.EventArgs e)
        {
            Application.ExitThread();
        }

        /// <summary>
        /// async void lets this catch startup exceptions itself. Task.Yield returns control to Main
        /// first, so Application.Run is already pumping when the task is awaited.
        /// </summary>
        static async void HandleExceptions(Task task)
        {
            try
            {
                await Task.Yield(); // ensure that the method returns to the caller.
                await task;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);                
                Application.Exit();
            }
        }


    }
}
