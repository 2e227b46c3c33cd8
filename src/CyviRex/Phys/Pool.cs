using System.Collections.Generic;
using CyviRex.Phys.Dynamics;

namespace CyviRex.Phys
{
    // A class to easily revoke from and retrieve objects on an as-needed basis
    public class Pool<T> : Stack<T> where T : new()
    {
        public Pool()
        {

        }

        public Pool(int size)
        {
            //Since speed is a real issue, you don't want to have to be creating
            //new particles for no good reason.  You want to have a "good" number
            //already ready to go.
            for (int pi = 0; pi < size; ++pi)
            {
                // For value types default(T) is not null and is used as is. Reference types get a
                // fresh new T().
                T p = default(T) != null ? default(T) : new T();

                //Add the particle to the back of the particle list
                Push(p);
            }
        }

        // get the next available particle of type T
        public T Fetch()
        {
            // An empty pool never fails. Fetch builds a new instance instead, so the pool can grow
            // past its starting size.
            if (Count > 0)
            {
                return Pop();
            }

            // no particles available, so create a new one.
            return default(T) != null ? default(T) : new T();
        }

        /// <summary>
        /// Items are not checked for duplicates. Inserting the same item twice lets Fetch hand it
        /// out twice.
        /// </summary>
        public void Insert(T item)
        {
            Push(item);
        }
    }
}
