/*
 * Holds one owned piece of equipment: the persisted state (creation time, type ID, level, favorite
 * flag, equip slot, new flag, token) is tagged for protobuf-net serialization, while display data
 * such as name, sprites and attributes sits in untagged fields. Equality and hashing use only the
 * type ID.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DDDatabase{
	[ProtoContract]
	public class EquipmentInstance : IEquatable<EquipmentInstance>{
		/// <summary>
		/// These untagged fields are not written by protobuf-net, so they must be filled in some
		/// other way after deserialization.
		/// </summary>
		public String mName;
		public Int32[] mDescIDs;
		public String[] mSprite;
		public List<EquipmentAttribute> mAttributes;
		public Int32[] mCost;
		/// <summary>
		/// The tag numbers identify fields in stored data; renumbering would break reading existing
		/// saves.
		/// </summary>
		[ProtoMember(1)]
		public DateTime mTime{ get; set; }
		[ProtoMember(2)]
		public Int32 mEquipmentTypeID{ get; set; }
		[ProtoMember(3)]
		public Int32 mLevel{ get; set; }
		[ProtoMember(4)]
		public Boolean mFavorited{ get; set; }
		[ProtoMember(5)]
		public Int32 mEquipSlot{ get; set; }
		[ProtoMember(6)]
		public Boolean mNew{ get; set; }
		[ProtoMember(7)]
		public Int32 mToken{ get; set; }

		public DateTime Time{
			get{ return mTime; }
		}

		public String Name{
			get{ return mName; }
		}

		public Int32[] Descriptions{
			get{ return mDescIDs; }
		}

		public String[] SpriteNames{
			get{ return mSprite; }
		}

		public List<EquipmentAttribute> Attributes{
			get{ return mAttributes; }
		}

		public Int32 Level{
			get{ return mLevel; }
			set{ mLevel = value; }
		}

		public Boolean Favorite{
			get{ return mFavorited; }
			set{ mFavorited = value; }
		}

		public Int32 Equip{
			get{ return mEquipSlot; }
			set{ mEquipSlot = value; }
		}

		public Boolean New{
			get{ return mNew; }
			set{ mNew = value; }
		}

		public Int32 TypeID{
			get{ return mEquipmentTypeID; }
		}

		/// <summary>
		/// Leaves every member at its default: level 0 and null arrays.
		/// </summary>
		public EquipmentInstance ()
		{
		}

		/// <summary>
		/// Stamps local creation time and starts at level 1.
		/// </summary>
		public EquipmentInstance(Int32 equip_id)
		{
			mTime = DateTime.Now;
			mEquipmentTypeID = equip_id;
			mLevel = 1;
		}

		/// <summary>
		/// Only the type ID is compared, so instances at levels 1 and 5 of the same type are equal.
		/// </summary>
		public Boolean Equals(EquipmentInstance equip)
		{
			if (equip == null)
				return false;

			if (TypeID != equip.TypeID)
				return false;

			return true;
		}

		/// <summary>
		/// Returns TypeID so instances that Equals treats as equal hash alike.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return TypeID;
		}
	}
}
