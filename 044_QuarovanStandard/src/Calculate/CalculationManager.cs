using System;
using System.Collections.Generic;
using System.Threading;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Calculate;

/// <summary>
/// The one place where calculations are registered and run. Plug-ins register their calculation
/// by name; Run runs them all on a background thread, between the main window's
/// OnBeforeCalculation and OnAfterCalculation, when IsCalculationAllowed agrees. Abort asks the
/// user (IsUserRequestingAbort) and then interrupts the running thread.
/// </summary>
public class CalculationManager : IVisibleEnabled
{
    private readonly Dictionary<string, RunCalculation> calculations = new Dictionary<string, RunCalculation>();
    private Thread thread;

    public static CalculationManager Instance { get; } = new CalculationManager();

    public Func<bool> IsUserRequestingAbort { get; set; }
    public Action OnBeforeCalculation { get; set; }
    public Action OnAfterCalculation { get; set; }
    public Func<bool> IsCalculationAllowed { get; set; }

    public bool IsRunning { get; private set; }

    /// <summary>
    /// A later registration under the same name replaces the earlier one.
    /// </summary>
    public void Register(string name, RunCalculation calculation)
    {
        calculations[name] = calculation;
    }

    public void Run()
    {
        if (IsRunning || calculations.Count == 0 || (IsCalculationAllowed != null && !IsCalculationAllowed()))
        {
            return;
        }
        var list = new List<RunCalculation>(calculations.Values);
        RunCalculation(() => list.ForEach(c => c()));
    }

    /// <summary>
    /// Runs one calculation in the background, as Run does with the registered ones.
    /// </summary>
    public void RunCalculation(RunCalculation calculation)
    {
        SetRunning(true);
        OnBeforeCalculation?.Invoke();
        thread = new Thread(() =>
        {
            try
            {
                calculation();
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                SetRunning(false);
                OnAfterCalculation?.Invoke();
            }
        }) { IsBackground = true };
        thread.Start();
    }

    public void Abort()
    {
        if (IsRunning && (IsUserRequestingAbort == null || IsUserRequestingAbort()))
        {
            thread?.Interrupt();
        }
    }

    public bool IsVisible(string property) => true;

    public bool IsEnabled(string property)
    {
        switch (property)
        {
            case nameof(Run): return !IsRunning && calculations.Count > 0;
            case nameof(Abort): return IsRunning;
            default: return true;
        }
    }

    private void SetRunning(bool running)
    {
        IsRunning = running;
        DataEventPublisher.AfterChange(this, nameof(IsRunning));
    }
}
