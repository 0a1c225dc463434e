// Stand-in for the Crownwood Magic library's CollectionWithEvents (the library's other files are in
// part 002): a CollectionBase that tells its owner when items are inserted, removed or cleared.
using System;
using System.Collections;

namespace Crownwood.Magic.Collections
{
    public delegate void CollectionChange(int index, object value);

    public class CollectionWithEvents : CollectionBase
    {
        public event CollectionChange Inserted;
        public event CollectionChange Removed;
        public event EventHandler Cleared;

        protected override void OnInsertComplete(int index, object value)
        {
            if (Inserted != null) Inserted(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if (Removed != null) Removed(index, value);
        }

        protected override void OnClearComplete()
        {
            if (Cleared != null) Cleared(this, EventArgs.Empty);
        }
    }
}
