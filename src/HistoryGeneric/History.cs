/*
 * Keeps at most Size items, newest at index 0. push drops the oldest item when full, and Pop
 * returns index 0, shifts the rest forward and leaves default(T) in the last slot, so Count does
 * not shrink.
 */
using System.Collections.Generic;

namespace HistoryGeneric
{
  
  public class History<T> : List<T>
  {
    readonly int Size;
    public History(int in_Size) : base(in_Size) { Size = in_Size; }
    public void push(T in_Input)
    {
      if(this.Count < Size)
        Insert(0, in_Input);
      else
      {
        RemoveAt(Size - 1);
        Insert(0, in_Input);
      }
    }

    public T Pop()
    {
      T l_Temp = this[0];
      for (int i = 0; i < Count - 1; ++i)
        this[i] = this[i + 1];
      this[Count - 1] = default(T);
      return l_Temp;
    }
  }
}
