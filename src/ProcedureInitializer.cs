/*
 * Reads SQL scripts from assembly resource manifests and runs them through Connexion. Each script
 * is recorded in ASSEMBLY_RESSOURCE_MANFEST by assembly name, four version parts and Ordinance, so
 * a later run skips it. MAjDatabaseSchema runs the RessourceManifest library's own scripts without
 * that check. The other two apply methods check the table first, and MainProgram calls
 * MAjDatabaseSchema before ApplyDataBaseSettings.
 */
using AssemblyRessourceManifest;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using OCS;

namespace CalteRex
{
   public class ProcedureInitializer
    {
        /// <summary>
        /// Runs every script of the RessourceManifest library without checking the log table. The
        /// first failure skips the remaining scripts and returns false, while scripts already run
        /// stay applied.
        /// </summary>
        public bool MAjDatabaseSchema()
        {
            bool resultat = true;
            try
            {
                var XdataBaseSettings = RessourceManifest.GetDatabaseSettings(Assembly.GetAssembly(typeof(RessourceManifest)).GetName().Name);
                foreach (var dbsetting in XdataBaseSettings)
                {
                    foreach (var dbset in dbsetting)
                    {
                        new Connexion().execCommand(dbset.Value);
                    }
                    Thread.Sleep(1);
                }
            }
            catch 
            {
                resultat= false;
            }
            return resultat;
        }

        /// <summary>
        /// Does the same check, run and record as ApplyDataBaseSettings, but for one named
        /// assembly, with no version filter or ordering. The inner catch only covers the script
        /// itself. A failing lookup, ID fetch or insert makes the whole call return false.
        /// </summary>
        public bool LogDataBaseSettingApplyed( string assemblyName)
        {

            bool resultat = true;
            try
            {
                Connexion o = new Connexion();
                var XdataBaseSettings = RessourceManifest.GetDatabaseSettings(assemblyName);
                foreach (var dbsetting in XdataBaseSettings)
                {
                    foreach (var dbset in dbsetting)
                    {
                        // Any row for this name, version and Ordinance means the script was
                        // already applied. Quotes in the name are doubled, but attribute values
                        // are pasted as given, so they must be numeric.
                        string cmd = @"SELECT * FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = '" + assemblyName?.Replace("'", "''") + "' AND ";
                        cmd += @"Major = " + dbset.Parent.Attribute("Major").Value + " AND Minor = " + dbset.Parent.Attribute("Minor").Value + " AND  Build = " + dbset.Parent.Attribute("Build").Value + " AND  Revision = " + dbset.Parent.Attribute("Revision").Value + " AND Ordinance = " + dbset.Attribute("Ordinance").Value + " ;";
                        if (Connexion.Connection.Select(cmd).Rows.Count == 0)
                        {
                            bool IsOk = true;
                            try
                            {
                                o.execCommand(dbset.Value);
                            }
                            catch
                            {
                                // A failed script leaves no row, so the next call tries it again.
                                IsOk = false;
                            }

                            if (IsOk)
                            {
                                // gen_id advances the Firebird generator by 1 and returns the new
                                // value, used as the row ID.
                                cmd = @"select gen_id(""ASSEMBLY_RESSOURCE_MANFEST"", 1) from RDB$DATABASE;";
                                int id = Connexion.Connection.SelectInt(cmd);
                                // Example: ID 12, Major 1, Minor 2, Build 0, Revision 0 and
                                // Ordinance 3 give "12, 'Name', 1, 2,  0,  0, '<script>',3 ". The
                                // script text is stored with its quotes doubled.
                                cmd = string.Format("{0}, '{1}', ", id, assemblyName?.Replace("'", "''")) + dbset.Parent.Attribute("Major").Value + ", " + dbset.Parent.Attribute("Minor").Value + ",  " + dbset.Parent.Attribute("Build").Value + ",  " + dbset.Parent.Attribute("Revision").Value + ", '" + dbset.Value.Replace("'", "''") + "'," + dbset.Attribute("Ordinance").Value + " ";
                                string cmdi = "INSERT INTO ASSEMBLY_RESSOURCE_MANFEST (ID, NAME, MAJOR, MINOR, BUILD, REVISION, CONTENT, ORDINANCE) VALUES(" + cmd + ");";
                                o.execCommand(cmdi);
                            }
                        }
                    }
                    Thread.Sleep(1);
                }
            }
            catch
            {
                resultat = false;
            }
            return resultat;
        }

        /// <summary>
        /// Exceptions from the lookup, ID fetch or insert are not caught here and reach the caller.
        /// </summary>
        public void ApplyDataBaseSettings()
        {
            var ressourceManifest = RessourceManifest.GetAssemblyDatabaseManifestXML();
            var tAssem = ressourceManifest.FirstOrDefault(a=>a.assembly.GetName().Name == Assembly.GetAssembly(typeof(RessourceManifest)).GetName().Name);
            Connexion O = new Connexion();
            // Moves the RessourceManifest library's entry to index 0, so its scripts run before
            // those of other libraries.
            ressourceManifest.Remove(tAssem);
            ressourceManifest.Insert(0, tAssem);
            ressourceManifest.ForEach((w) =>
                {
                    // Keeps only Version elements not newer than the loaded assembly's version,
                    // in version order. The child elements of those Versions are the
                    // scripts.
                    var XdataBaseSettings = w.xelement.Element("Versions").Elements("Version").Where(v => new Version (int.Parse(v.Attribute("Major").Value), int.Parse(v.Attribute("Minor").Value), int.Parse(v.Attribute("Build").Value), int.Parse(v.Attribute("Revision").Value)) <= w.assembly.GetName().Version).OrderBy(o=>int.Parse(o.Attribute("Major").Value)).ThenBy(p=>int.Parse(p.Attribute("Minor").Value)).ThenBy(q=>int.Parse(q.Attribute("Build").Value)).ThenBy(r=>int.Parse(r.Attribute("Revision").Value)).Elements();
                    foreach (var dbset  in XdataBaseSettings)
                    {

                        string cmd = @"SELECT * FROM ASSEMBLY_RESSOURCE_MANFEST WHERE NAME = '" + w.assembly.GetName().Name?.Replace("'", "''") + "' AND ";
                        cmd += @"Major = " + dbset.Parent.Attribute("Major").Value + " AND Minor = " + dbset.Parent.Attribute("Minor").Value + " AND  Build = " + dbset.Parent.Attribute("Build").Value + " AND  Revision = " + dbset.Parent.Attribute("Revision").Value + " AND Ordinance = " + dbset.Attribute("Ordinance").Value + " ;";
                        if (Connexion.Connection.Select(cmd).Rows.Count == 0)
                        {
                            bool IsOk = true;
                            try
                            {
                                O.execCommand(dbset.Value);
                            }
                            catch
                            {
                                IsOk = false;
                            }

                            if (IsOk)
                            {
                                cmd = @"select gen_id(""ASSEMBLY_RESSOURCE_MANFEST"", 1) from RDB$DATABASE;";
                                int id = Connexion.Connection.SelectInt(cmd);
                                cmd = string.Format("{0}, '{1}', ", id, w.assembly.GetName().Name?.Replace("'", "''")) + dbset.Parent.Attribute("Major").Value + ", " + dbset.Parent.Attribute("Minor").Value + ",  " + dbset.Parent.Attribute("Build").Value + ",  " + dbset.Parent.Attribute("Revision").Value + ", '" + dbset.Value.Replace("'", "''") + "'," + dbset.Attribute("Ordinance").Value + " ";
                                string cmdi = "INSERT INTO ASSEMBLY_RESSOURCE_MANFEST (ID, NAME, MAJOR, MINOR, BUILD, REVISION, CONTENT, ORDINANCE) VALUES(" + cmd + ");";
                                O.execCommand(cmdi);
                            }
                        }
                    }
                });
        }
        
        public bool ApplyAssemblySettingsDatabase()
        {
            // The loaded manifest is discarded and the method reports true whatever it contains.
            RessourceManifest.GetAssemblyDatabaseManifestXML();
            return true;
        }
    }
}
