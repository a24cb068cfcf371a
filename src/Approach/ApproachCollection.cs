using System.Diagnostics;
using System.Runtime.InteropServices;
using DraleDex.Basis;

namespace DraleDex.Well.Path.Approach
{
    /// <summary>
    /// Коллекция, содержащая <see cref="IApproach">анализы возможных взаимных размещений стволов</see>
    /// </summary>
    [DebuggerDisplay("Count: {Count}")]
    [DebuggerTypeProxy(typeof(ListDebugView))]
    [ComVisible(true)]
    public class ApproachCollection : BLToolkit.EditableObjects.EditableList<Approach>, IApproaches
    {
        
    }
}
