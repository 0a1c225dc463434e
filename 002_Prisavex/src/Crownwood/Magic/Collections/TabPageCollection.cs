using System;
using Crownwood.Magic.Controls;

namespace Crownwood.Magic.Collections
{
	/// <summary>
	/// Provides a strong-typed collection of TabPage objects. 
	/// </summary>
	public class TabPageCollection : CollectionWithEvents
	{
		/// <summary>
		/// Append a TabPage object to end of the collection.
		/// </summary>
		public TabPage Add(TabPage value)
		{
			// Add it via normal collection implementation
			base.List.Add(value); 
			// Returns the argument itself, so a caller can add a page and keep using it in one
			// expression.
			return value;
		}

		/// <summary>
		/// Append an array of TabPage objects to the end of the collection.
		/// </summary>
		public void AddRange(TabPage[] values)
		{
			// Do each one in turn
			foreach(TabPage page in values)
				Add(page);
		}
		
		/// <summary>
		/// Remove a specific TabPage object from the collection.
		/// </summary>
		public void Remove(TabPage value)
		{
			base.List.Remove(value); 
		}

		/// <summary>
		/// Insert a new TabPage object into the collection at the specified position.
		/// </summary>
		public void Insert(int index, TabPage value)
		{
			base.List.Insert(index, value); 
		}
		
		/// <summary>
		/// Returns true if the collection contains the passed TabPage object.
		/// </summary>
		public bool Contains(TabPage value)
		{
			return base.List.Contains(value);
		}

		/// <summary>
		/// Gets the TabPage object at the specified zero based index.
		/// </summary>
		public TabPage this[int index]
		{
			// The "as" cast yields null instead of throwing if an entry at this index is not a
			// TabPage.
			get 
			{
				// Use the array syntax to access the collection contents
				return (base.List[index] as TabPage); 
			}
		}

        /// <summary>
        /// Gets the first TabPage object with the specified title, or null if none matches.
        /// </summary>
        public TabPage this[string title]
        {
            get
            {
                // Scans in list order with case-sensitive string equality, so with duplicate
                // titles the earliest page wins.
                foreach (TabPage page in base.List)
                {
                    if (page.Title == title)
                        return page;
                }
                // Also the result for an empty collection.
                return null;
            }
        }

		/// <summary>
		/// Return zero based index of the passed object in the collection or -1 if it cannot be found.
		/// </summary>
		public int IndexOf(TabPage value)
		{
			// Find the 0 based index of the specified entry
			return base.List.IndexOf(value);
		}
	}
}
