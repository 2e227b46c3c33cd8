/*
 * Keeps CurveKey items sorted by ascending Position in a private list and exposes them through
 * ICollection. Add finds each new key's slot by a linear scan. The indexer setter falls back on
 * Add whenever a replacement changes Position. Removals need no re-sort, because deleting from a
 * sorted list leaves it sorted. Lookups, copying and enumeration pass straight through to the
 * list.
 */
using System;
using System.Collections.Generic;

namespace CyviRex.Phys.Dynamics
{
    public class CurveKeyCollection : System.Collections.Generic.ICollection<CurveKey>, System.Collections.Generic.IEnumerable<CurveKey>, System.Collections.IEnumerable
    {
        private const bool _isReadOnly = false;
        private readonly List<CurveKey> _innerlist;

        public CurveKeyCollection()
        {
            _innerlist = new List<CurveKey>();
        }

        public CurveKey this[int index]
        {
            get
            {
                return _innerlist[index];
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                // Only the upper bound is checked here; a negative index fails in the list access
                // just below.
                if (index >= _innerlist.Count)
                    throw new IndexOutOfRangeException();
                //if time is in order
                if (_innerlist[index].Position == value.Position)
                {
                    // The Position is the same, so the order still holds and the key is swapped in
                    // place at the same index.
                    _innerlist[index] = value;
                    return;
                }
                    
                //if time is out of order which is a rare scenario, remove and add
                _innerlist.RemoveAt(index);
                // The key can land at another index. Replacing index 0 of positions 1,3,5 with a
                // key at 4 gives 3,4,5, with the new key at index 1.
                Add(value);
            }
        }

        public int Count
        {
            get { return _innerlist.Count; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public void Add(CurveKey item)
        {
            if (item == null)
                throw new ArgumentNullException();
            if (_innerlist.Count == 0)
            {
                _innerlist.Add(item);
                return;
            }

            // Inserts before the first key with a strictly greater Position, so keys with equal
            // Position keep their insertion order. Adding 3 to 1,3,5 inserts at index 2, after the
            // existing 3.
            for (int i = 0; i < _innerlist.Count; i++)
            {
                if (item.Position < _innerlist[i].Position)
                {
                    _innerlist.Insert(i, item);
                    return;
                }
            }

            // No key has a greater Position, so the new key goes last.
            _innerlist.Add(item);
        }

        public void Clear()
        {
            _innerlist.Clear();            
        }

        public bool Contains(CurveKey item)
        {
            return _innerlist.Contains(item);
        }

        public void CopyTo(CurveKey[] array, int arrayIndex)
        {
            _innerlist.CopyTo(array, arrayIndex);
        }

        public System.Collections.Generic.IEnumerator<CurveKey> GetEnumerator()
        {
            return _innerlist.GetEnumerator();
        }

        public bool Remove(CurveKey item)
        {
            return _innerlist.Remove(item);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerlist.GetEnumerator();
        }

        /// <summary>
        /// Provides a copy of the Curve Collection holding the same keys
        /// </summary>
        /// <returns></returns>
        public CurveKeyCollection Clone()
        {
            CurveKeyCollection collection = new CurveKeyCollection();
            foreach (CurveKey key in _innerlist)
            {
                collection.Add(key);
            }
            return collection;
        }

        public int IndexOf(CurveKey item)
        {
            return _innerlist.IndexOf(item);
        }

        public void RemoveAt(int index)
        {
            _innerlist.RemoveAt(index);
        }   
    }
}
