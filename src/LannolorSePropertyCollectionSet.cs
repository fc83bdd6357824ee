/*
 * A typed list of LannolorSePropertyCollection sets stored in CollectionBase's inner List, where
 * Add returns the new item's index and ToArray makes a typed snapshot.
 */
using System.Collections;

namespace LANNOLOR.SetupEditorEx.Gui
{
	public class LannolorSePropertyCollectionSet : CollectionBase
	{
		/// <summary>
		/// Adds a <see cref="LannolorSePropertyCollection" /> with the specified value to the 
		/// <see cref="LannolorSePropertyCollectionSet" />.
		/// </summary>
		/// <param name="value">The <see cref="LannolorSePropertyCollection" /> to add to the collection.</param>
		public virtual int Add( LannolorSePropertyCollection value )
		{
			return List.Add( value );
		}
		/// <summary>
		/// Adds a new <see cref="LannolorSePropertyCollection" /> to the 
		/// <see cref="LannolorSePropertyCollectionSet" />.
		/// </summary>
		public virtual int Add()
		{
			// The new collection starts empty, and the returned index finds it again through the
			// indexer.
			return List.Add( new LannolorSePropertyCollection() );
		}
		/// <summary>
		/// Gets or sets the <see cref="LannolorSePropertyCollection" /> at the specified index.
		/// </summary>
		public virtual LannolorSePropertyCollection this[int index]
		{
			get { return (LannolorSePropertyCollection) List[index]; }
			set { List[index] = value; }
		}

		public virtual object ToArray()
		{
			ArrayList myList = new ArrayList();
			myList.AddRange(List);
			// Passing the element type makes the result a LannolorSePropertyCollection[] even
			// though the declared return type is object.
			return myList.ToArray(typeof(LannolorSePropertyCollection));
		}
	}

}
