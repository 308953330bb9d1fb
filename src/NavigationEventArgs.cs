/*
 * Carries an mmNavigate position with an event; the parameterless constructor sets NoPosition.
 */
using System;

public class NavigationEventArgs : EventArgs
{
    public OakLeaf.MM.Main.Windows.Forms.mmNavigate Position;
    public NavigationEventArgs() { Position = OakLeaf.MM.Main.Windows.Forms.mmNavigate.NoPosition; }
    public NavigationEventArgs(OakLeaf.MM.Main.Windows.Forms.mmNavigate NewPosition) { Position = NewPosition; }
}
