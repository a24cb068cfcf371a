/*
 * Exposes a SortedList of double keys and values to COM through IErrorDictionary; each explicit
 * interface member below forwards to the SortedList member of the same name, so entries stay
 * ordered by key.
 */
namespace DraleDex.Well.Path
{
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sorted list of errors exposed through IErrorDictionary.
  /// </summary>
  [ComVisible(true)]
  public class ErrorDictionary : SortedList<double, double>, IErrorDictionary
  {
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    public ErrorDictionary()
      : base()
    { }

    bool IErrorDictionary.ContainsValue(double a)
    {
      return base.ContainsValue(a);
    }

    /// <summary>
    /// Setting a capacity below the current Count makes SortedList throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    int IErrorDictionary.Capacity
    {
      get { return base.Capacity; }
      set { base.Capacity = value; }
    }

    int IErrorDictionary.IndexOfKey(double a)
    {
      return base.IndexOfKey(a);
    }

    int IErrorDictionary.IndexOfValue(double a)
    {
      return base.IndexOfValue(a);
    }

    void IErrorDictionary.RemoveAt(int a)
    {
      base.RemoveAt(a);
    }

    void IErrorDictionary.TrimExcess()
    {
      base.TrimExcess();
    }
  }
}
