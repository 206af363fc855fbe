/*
 * Runs a DAM project calculation with one of three engines, chosen by the project type, and then
 * reports the outcome to the user. PerformCalculation sets up the engine's progress and log
 * callbacks, runs it, and builds a summary of locations that failed or produced nothing. If that
 * summary starts with the thread-abort text, calculated scenarios are reset silently. Otherwise
 * the summary goes to ProcessResult, which moves to the UI thread through
 * BindSupport.InvokeControl, refreshes the data, shows a message box and publishes change events.
 * Engine log messages are added to the shared LogManager.Messages under a lock, and any escaping
 * exception is reported as Failed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Forms
{
    public class DamRunner
    {
        /// <summary>
        /// Folder of the project file; the empty initial value is always replaced in the
        /// constructor, and a trailing separator is appended before it is passed to an engine as
        /// its data directory.
        /// </summary>
        private readonly string directory = "";
        private readonly DamProjectData damProjectData;
        public DamRunner(DamProject damProject)
        {
            damProjectData = damProject.DamProjectData;
            directory = Path.GetDirectoryName(damProject.ProjectFileName);
        }

        /// <summary>
        /// Passed unchanged to whichever engine runs; the setter does no range check, so the caller
        /// decides what counts as a valid core count.
        /// </summary>
        private int maxCalculationCores = 255;
        /// <summary>
        /// Set at the start of PerformCalculation and read in ProcessResultLocal, so the reported
        /// time covers setup, the run and result collection.
        /// </summary>
        private DateTime startTimeCalculation;

        /// <summary>
        /// Matches ProcessResultLocal's signature so that Control.Invoke can call it on the UI
        /// thread.
        /// </summary>
        private delegate void ProcessResultDelegate(DamProjectData damProject, CalculationResult result, string output);

        /// <summary>
        /// Has to run on the UI thread because it shows message boxes and raises data events;
        /// ProcessResult makes sure of this. Calculations and schematization factors are refreshed
        /// first, so the events below carry the new results.
        /// </summary>
        private void ProcessResultLocal(DamProjectData damProject, CalculationResult result, string output)
        {
            damProjectData.UpdateCalculations();
            damProjectData.UpdateSchematizationFactors();
            var calculationTime = DateTime.Now - startTimeCalculation;
            // The escaped custom TimeSpan format turns 1 day, 2 h, 3 min and 4 s into
            // "01.02:03:04".
            var calcTime = String.Format(LocalizationManager.GetTranslatedText(this, "CalculationTime"), calculationTime.ToString("dd\\.hh\\:mm\\:ss"));
            var separator = Environment.NewLine + Environment.NewLine;
            // The catch in PerformCalculation passes on the exception message, so an aborted
            // worker thread ends up here instead of in a failure report.
            if (output.StartsWith("Thread was being aborted"))
            {
                LocalizedMessageBox.Show(this, "CalculationAborted");
            }
            else
            {
                // Any other result value shows no message box, but the events below are still
                // published.
                if (result == CalculationResult.Successful)
                {
                    var calculationFinished = LocalizationManager.GetTranslatedText(this, "CalculationFinished");
                    LocalizedMessageBox.ShowTranslatedText(calculationFinished + separator + calcTime + separator + output);
                }
                else if (result == CalculationResult.Failed || result == CalculationResult.Unsuccessful)
                {
                    var calculationFinished = LocalizationManager.GetTranslatedText(this, "CalculationFailed");
                    LocalizedMessageBox.ShowTranslatedText(calculationFinished + separator + output);
                }
            }
            // Only jobs whose Run is true raise AfterChange; a null Run counts as not run.
            foreach (LocationJob locationJob in damProject.LocationJobs)
            {
                if (locationJob.Run != null)
                    if (locationJob.Run.Value)
                        DataEventPublisher.AfterChange(locationJob);
            }
            DataEventPublisher.DataListModified(damProjectData.LocationJobs);
            DataEventPublisher.AfterChange(damProjectData);
        }

        private void ProcessResult(DamProjectData damProject, CalculationResult result, string output)
        {
            // Invoke is synchronous, so the calling worker thread waits until the message box is
            // closed and the events have been raised.
            if (BindSupport.InvokeControl.InvokeRequired)
            {
                var d = new ProcessResultDelegate(ProcessResultLocal);
                BindSupport.InvokeControl.Invoke(d, damProject, result, output);
            }
            else
                ProcessResultLocal(damProject, result, output);
        }

        /// <summary>
        /// Perform a calculation: entry point for running the calculations. 
        /// </summary>
        public void PerformCalculation(ProgressDelegate progressDelegate)
        {
            // Recorded before the switch, so an exception in any branch still has a valid start
            // time for ProcessResultLocal.
            startTimeCalculation = DateTime.Now;
            try
            {
                switch (damProjectData.DamProjectType)
                {
                    case DamProjectType.StabilityPointLocation:
                        // In this branch the working directory is empty and the data directory
                        // gets a trailing separator, so "C:\proj" becomes "C:\proj\".
                        var damCalculation = new DamCalculation();
                        damCalculation.RegisterProgress(progressDelegate);
                        damCalculation.RegisterSendMessage(HandleCalculationSendMessage);
                        damCalculation.ProjectWorkingDirectory = "";
                        damCalculation.ProjectDataDirectory = directory + Path.DirectorySeparatorChar;
                        damCalculation.MStabExePath = StabilityCalculator.MStabExePath;

                        damCalculation.MaxCalculationCores = MaxCalculationCores;
                        damCalculation.CalculateDamProject(damProjectData);

                        // This branch always reports Successful; problems with individual
                        // locations show up only as lines in the output text.
                        var output = FillOutputForMessage(damProjectData.LocationJobs);
                        if (output.StartsWith("Thread was being aborted"))
                            damProjectData.ResetCalculatedScenarios();
                        else ProcessResult(damProjectData, CalculationResult.Successful, output);
                        break;
                    case DamProjectType.RWScenarios:
                        var rwScenariosCalculation = new RWScenariosCalculation
                        {
                            SchematizationFactorData = damProjectData.SchematizationFactorData,
                            MaxCalculationCores = MaxCalculationCores
                        };

                        rwScenariosCalculation.RegisterProgress(progressDelegate);
                        rwScenariosCalculation.RegisterSendMessage(HandleCalculationSendMessage);

                        rwScenariosCalculation.MStabExePath = StabilityCalculator.MStabExePath;
                        rwScenariosCalculation.PipingModelType = damProjectData.DamProjectCalculationSpecification
                            .CurrentSpecification.PipingModelType;
                        rwScenariosCalculation.MStabParameters = damProjectData.DamProjectCalculationSpecification
                            .CurrentSpecification.FailureMechanismeParamatersMStab.MStabParameters;

                        // Log messages for this job's locations are cleared before the run, so the
                        // log shows only messages from the new calculation.
                        var job = damProjectData.GetEvaluationJob();

                        RemoveLogMessages(job);

                        CalculationResult calculationResult;
                        // Load or Run exceptions are turned into Unsuccessful here, so the results
                        // are still collected and attached and the outer catch is not reached.
                        try
                        {
                            rwScenariosCalculation.Load(job.XML);
                            calculationResult = rwScenariosCalculation.Run();
                            DataEventPublisher.DataListModified(LogManager.Messages);
                        }
                        catch (Exception)
                        {
                            calculationResult = CalculationResult.Unsuccessful;
                        }

                        string results = "";
                        // GetResults fills the string by reference; it replaces the job's XML,
                        // which is then spread over the project's location jobs.
                        rwScenariosCalculation.GetResults(ref results);
                        job.XML = results;
                        job.AttachResults(damProjectData.LocationJobs);
                        var outputRWScenarios = FillOutputForMessage(damProjectData.LocationJobs);
                        if (outputRWScenarios.StartsWith("Thread was being aborted"))
                            damProjectData.ResetCalculatedScenarios();
                        else
                            ProcessResult(damProjectData, calculationResult, outputRWScenarios);
                        break;
                    case DamProjectType.StandAlone:
                        // With no calculation specifications nothing runs, and no message or event
                        // is produced.
                        if (damProjectData.DamProjectCalculationSpecification.DamCalculationSpecifications.Count > 0)
                        {
                            var scenarios = CreateScenarioListForCalculation();
                            // Both executables are expected next to the running assembly;
                            // calculation files go under the project working path in a
                            // CalculationFiles folder.
                            var damProjectCalculator = new DamProjectCalculator(damProjectData)
                            {
                                MaxCalculationCores = MaxCalculationCores,
                                MStabProgramPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DGeoStability.exe"),
                                SlopeWProgramPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"Slope2.exe"),
                                ProjectDataDirectory = directory + Path.DirectorySeparatorChar,
                                Progress = progressDelegate,
                                CalculationBaseDirectory = DamProject.ProjectWorkingPath + "\\CalculationFiles\\"
                            };
                            damProjectCalculator.Calculate(damProjectData, scenarios);
                            var outputStandAlone = FillOutputForMessage(damProjectData.LocationJobs);
                            if (outputStandAlone.StartsWith("Thread was being aborted"))
                                damProjectData.ResetCalculatedScenarios();
                            else ProcessResult(damProjectData, CalculationResult.Successful, outputStandAlone);
                        }
                        break;
                }
                //done with success 
            }
            catch (Exception e)
            {
                // Joins the outer message and every inner exception message with '\n', so an outer
                // "A" wrapping an inner "B" gives "A\nB".
                var errorHandler = new StringBuilder(e.Message);
                for (var ex = e.InnerException; ex != null; ex = ex.InnerException)
                {
                    errorHandler.Append('\n');
                    errorHandler.Append(ex.Message);
                }

                ProcessResult(damProjectData, CalculationResult.Failed, errorHandler.ToString());
            }
        }

        /// <summary>
        /// Adds one line per job that failed, or that is not successful and has no location, RW
        /// scenario or scenario results. Returns an empty string when no job matches, which then
        /// shows only the heading and time.
        /// </summary>
        private string FillOutputForMessage(IEnumerable<LocationJob> locationJobs)
        {
            var result = "";
            foreach (var locationJob in locationJobs)
            {
                if (locationJob.Result == JobResult.Fail)
                {
                    var messageFailed = LocalizationManager.GetTranslatedText(GetType(), "failedLocationCalculationId");
                    result += string.Format(messageFailed, locationJob.Location.Name) + Environment.NewLine;
                }
                else if (locationJob.Result != JobResult.Succes && !locationJob.HasLocationResults &&
                         !locationJob.HasRWScenarioResults && !locationJob.HasScenarioResults)
                {
                    var messageNoResult = LocalizationManager.GetTranslatedText(GetType(), "noResultsForLocationId");
                    result += string.Format(messageNoResult, locationJob.Location.Name) + Environment.NewLine;
                }
            }
            return result;
        }

        /// <summary>
        /// Refreshes the water board's location-to-scenario links first, then gathers the scenarios
        /// of every selected job's location in selection order.
        /// </summary>
        private List<Scenario> CreateScenarioListForCalculation()
        {
            var result = new List<Scenario>();
            damProjectData.WaterBoard.UpdateLocationsForScenarios();
            var locations = damProjectData.SelectedLocationJobs.Select(x => x.Location).ToList();
            foreach (var location in locations)
            {
                //get scenarios from location
                result.AddRange(location.Scenarios);
            }
            return result;
        }

        private void RemoveLogMessages(EvaluationJob evaluationJob)
        {
            //also remove old messages
            var toRemove = LogManager.Messages.ToArray();
            foreach (var message in toRemove)
            {
                foreach (var location in evaluationJob.Locations)
                {
                    // A message matches when its subject name equals the location's string form;
                    // the check is case-sensitive.
                    if (message.SubjectName.Equals(location.ToString()))
                    {
                        LogManager.Messages.Remove(message);
                    }
                }
            }
            // Raised once after all removals rather than once per removed message.
            DataEventPublisher.DataListModified(LogManager.Messages);
        }

        public int MaxCalculationCores
        {
            get { return maxCalculationCores; }
            set { maxCalculationCores = value; }
        }

        /// <summary>
        /// Called by engines, possibly from worker threads; locking the collection keeps the Add
        /// and its change notification together when several threads report at once.
        /// </summary>
        private void HandleCalculationSendMessage(LogMessage logMessage)
        {
            lock (LogManager.Messages)
            {
                LogManager.Messages.Add(logMessage);
                DataEventPublisher.DataListModified(LogManager.Messages);
            }
        }
    }
}
