/*
 * Declares inspector-set layout limits for a contact list (row height 150, at most 50 contacts),
 * plus fields for the contacts, their pictures, a column width and a scroll view.
 */
using UnityEngine;
using VoxelBusters.NativePlugins ;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Properties

		[SerializeField]
		private 	float		 								m_eachRowHeight 			= 150f;

		[SerializeField]
		private 	int 										m_maxContactsToRender 		= 50;
		
		private 	float 										m_eachColumnWidth;
		
		private 	AddressBookContact[] 						m_contactsInfo;

		private 	Texture[] 									m_contactPictures;

		private 	GUIScrollView 								m_contactsScrollView;
		
		#endregion
	}
}
