/*
 * Lists objectives, selects one by name or by magnification, maps a magnification to a name, and
 * raises a string event on change.
 */
using System;
using System.Collections.Generic;

namespace Helper.Interfaces.Device;

public interface IObjectivesControl
{
    IEnumerable<IObjective> Objectives { get; }
    void SelectObjective(string name);
    void SelectObjective(double magnification);
    string GetNameOfObjective(double magnification);
    IObjective SelectedObjective { get; }
    event EventHandler<string> ObjectiveChangedEvent;
}
