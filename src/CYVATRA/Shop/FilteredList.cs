/*
 * Serializes a list of database assets and a list of type references, set in the inspector and
 * returned as they are through getters.
 */
using System.Collections.Generic;

using TypeReferences;

using UnityEngine;

namespace CYVATRA.Shop
{
	/// <summary>
	/// Filtered list.
	/// </summary>
	public class FilteredList : ScriptableObject
	{
		/// <summary>
		/// Restricts the inspector's type picker to subclasses of IdAsset, abstract ones included,
		/// grouped by namespace.
		/// </summary>
		[ClassExtends (typeof(elbeRo.Database.IdAsset), AllowAbstract = true, Grouping = ClassGrouping.ByNamespace)]
		[SerializeField]
		protected List<ClassTypeReference> filterTypes;
		[SerializeField]
		private List<elbeRo.Database.IdAsset> items;
		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public List<elbeRo.Database.IdAsset> Items { get { return items; } }

		/// <summary>
		/// Gets the filter types.
		/// </summary>
		/// <value>The filter types.</value>
		public List<ClassTypeReference> FilterTypes { get { return filterTypes; } }
	}
}
