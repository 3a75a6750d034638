/*
 * Defines the game's protobuf-serializable data model: enums for ranks, elements, effects and sort
 * keys, plus classes for darklet types and owned instances, their effect attributes, equipment,
 * and gacha pools. DarkletEffectsStack.Make turns parallel comma-separated text columns into a
 * stack of DarkletAttribute entries, each routed through AddAttr, which decides whether an
 * attribute uses an explicit per-level table or a linear base-plus-increment rule.
 * CalculateAttrValue then reads an attribute's value for a given level under that rule.
 * DarkletType carries such a stack as a serialized member, and DarkletInstance also has a field
 * for one.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Darklet_Data;

namespace Darklet_Data{
	#region Enums
	/// <summary>
	/// Values rise from C=0 to S=3, so casting to int orders C lowest and S highest.
	/// </summary>
	[ProtoContract]
	public enum Ranks
	{
		C,
		B,
		A,
		S
	}

	[ProtoContract]
	public enum SpriteIDs
	{
		In_game_Sprite,
		Portrait,
		Thumbnail	
	}

	/// <summary>
	/// None is -1, outside the real range; NUM_SORTS follows Breaker and so equals 16, the count of
	/// real sort keys from Selected (0) on.
	/// </summary>
	[ProtoContract]
	public enum DarkletSortTypes
	{
		None = -1,
		Selected,
		Favourite,
		Rank,
		Level,
		Dark,
		Fire,
		Air,
		Earth,
		Water,
		Magma,
		Lightning,
		Mud,
		Ice,
		Shield,
		Regen,
		Breaker,
		NUM_SORTS
	}

    /// <summary>
    /// Numbering starts at 1, so an effect ID of 0 names no member here; DarkletAttribute keeps the
    /// raw int and HasAttribute compares against the cast value.
    /// </summary>
    [ProtoContract]
    public enum Effects
    {
        elementAddition = 1,
        elementPercentage,
        shield,
        heal,
        breaker
    }

    /// <summary>
    /// None is 0, the default any unset element field holds; Make parses element names against the
    /// member names of this enum.
    /// </summary>
    [ProtoContract]
    public enum Elements
    {
        None = 0,
        Dark,
        Fire,
        Air,
        Earth,
        Water,
        Magma,
        Lightning,
        Mud,
        Ice,
        Sand,
        Steam,
        All,
        Shield,
        Heal,
        Breaker,
    }

    [ProtoContract]
    public enum NonElementalTeamStats
    {
        Shield = 0,
        Regen,      //Heal teamstats
        Breaker
    }

    /// <summary>
    /// Like Effects, numbering starts at 1, so the default 0 names no member.
    /// </summary>
    [ProtoContract]
    public enum EquipmentEffects
    {
        chargelimit = 1,
        shield,
        bonus_heal,
        breaker_persecond,
        crit_rate
    }

    [ProtoContract]
    public enum CurrencyCost
    {
        elemateria,
        fire,
        air,
        earth,
        water,
        aether
    }

	#endregion//------------------------------------------------//
}

	#region Data
    /// <summary>
    /// One effect bound to one element, with its value per level taken either from a table or from
    /// a linear rule.
    /// </summary>
    [ProtoContract]
    public class DarkletAttribute
    {
        [ProtoMember(1)]
        public Elements mEffectElement {get;set;}
        [ProtoMember(2)]
        public int mEffectID { get; set; }
        [ProtoMember(3)]
        public List<float> mLevelProgression { get; set; }
        [ProtoMember(4)]
        public float mLinearIncrement {get;set;}
        [ProtoMember(5)]
        public float mBase {get;set;}

        public DarkletAttribute() { }
        /// <summary>
        /// A non-null leveling array is copied into a new list; null leaves mLevelProgression null,
        /// which makes CalculateAttrValue use the linear rule.
        /// </summary>
        public DarkletAttribute(int effect, Elements effect_element, float[] leveling = null, float increment = 0, float base_attribute = 0)
        {
            mEffectID = effect;
            mEffectElement = effect_element;
            if (leveling != null)
            {
                mLevelProgression = new List<float>();
                foreach (float i in leveling)
                    mLevelProgression.Add(i);
            }
            else
                mLevelProgression = null;
            mLinearIncrement = increment;
            mBase = base_attribute;
        }

        public Effects GetEffect() { return (Effects)mEffectID; }
        public Elements GetElement() { return mEffectElement; }

        /// <summary>
        /// Level is 1-based. Linear: base 10, increment 2.5, level 3 gives 10 + 2 × 2.5 = 15.
        /// Table: level 2 of {5,8,12} reads index 1, giving 8; level must then lie between 1 and
        /// the table length.
        /// </summary>
        public float CalculateAttrValue(int level) 
        { 
            return ((mLevelProgression == null)?
                                mBase + ((level - 1) * mLinearIncrement)
                                : mLevelProgression[level - 1]
                                ); 
        }
    }
    /// <summary>
    /// Ordered list of attributes; Make builds one from parallel text columns, and duplicates of an
    /// effect are kept.
    /// </summary>
    [ProtoContract]
    public class DarkletEffectsStack
    {
        [ProtoMember(1)]
        public List<DarkletAttribute> mAttributeStack { get; set; }

        /// <summary>
        /// The constructor creates the list, so an empty stack counts 0, also after save and load.
        /// </summary>
        public int Count { get { return mAttributeStack.Count; } }
        public DarkletEffectsStack()
        {
            mAttributeStack = new List<DarkletAttribute>();

        }

        /// <summary>
        /// Braces are trimmed from leveling. Any text containing "Lerp" selects linear mode.
        /// Otherwise "5,8,12" becomes a table; if one entry fails to parse, the whole table is
        /// dropped and the attribute falls back to the linear rule with the given increment and
        /// base.
        /// </summary>
        public void AddAttr(int effect, Elements effect_element, string leveling, float increment, float base_attribute)
        {
            float[] leveling_f = null;
            if (leveling.Contains("Lerp") == false)
            {
                string[] str = leveling.Trim(new char[] { '{', '}' }).Split(',');
                leveling_f = new float[str.Length];
                for (int i = 0; i < str.Length; ++i)
                {
                    if (float.TryParse(str[i], out leveling_f[i]) == false)
                    {
                        Console.WriteLine("Error in reading leveling data!");
                        leveling_f = null;
                        break;
                    }
                }
            }
            AddAttr(new DarkletAttribute(effect, effect_element, leveling_f, increment, base_attribute));
        }
        public void AddAttr(DarkletAttribute reference)
        {
            mAttributeStack.Add(reference);
        }

        /// <summary>
        /// One string per attribute, such as "Effect ID : 1 Element : Fire Leveling : {5,8,12}" or
        /// "... {Lerp(base:10)(increment:2.5)}"; the linear form contains "Lerp", so passing its
        /// braces text back to AddAttr picks linear mode again.
        /// </summary>
        public string[] GetAllAttr()
        {
            string[] result = new string[mAttributeStack.Count];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = "Effect ID : " + mAttributeStack[i].mEffectID +
                                " Element : " + mAttributeStack[i].mEffectElement + 
                                " Leveling : {";
                if (mAttributeStack[i].mLevelProgression == null)
                {
                    result[i] += "Lerp";
                    result[i] += ("(base:" + mAttributeStack[i].mBase + ")");
                    result[i] += ("(increment:" + mAttributeStack[i].mLinearIncrement + ")");
                }
                else
                    foreach (float f in mAttributeStack[i].mLevelProgression)
                    {
                        result[i] += f + ",";
                    }
                // Only the table case ends with a comma; the Lerp case ends with ")" so TrimEnd
                // leaves it as is.
                result[i] = result[i].TrimEnd(',');
                result[i] += "}";
            }
            return result;
        }
        public DarkletAttribute Get(int index ) { return mAttributeStack[index]; }
        /// <summary>
        /// Returns on the first attribute whose raw effect ID equals the enum's int value.
        /// </summary>
        public bool HasAttribute(Effects effect)
        {
            bool found = false;
            foreach (DarkletAttribute attr in mAttributeStack)
            {
                if (attr.mEffectID == (int)effect)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        public void Init() { }
        public void DeInit() { }
        
        /// <summary>
        /// Columns line up by position: elements are enum names, effects are ints, leveling holds
        /// one {...} group per attribute, and increment and base are floats where a missing
        /// position counts as 0.
        /// </summary>
        public static DarkletEffectsStack Make(string elements, string effects, string leveling, string increment, string base_stat)
        {
            string[] elements_array = elements.Split(',');
            int[] effect_array;
            // Unparsable effect IDs become -1 rather than failing. An empty effects string yields
            // a null array, taken as no effect IDs, so the count check below returns null.
            Utility.SplitArrayToInts(effects, out effect_array);
            if (effect_array == null) effect_array = new int[0];
            List<string> leveling_array = new List<string>();
            // Each pass finds the next '{' and the '}' after it and keeps the text between; text
            // outside braces is skipped and an unclosed '{' ends the scan. "{1,2,3}{Lerp}" yields
            // "1,2,3" and "Lerp".
            int pos = 0, pos_end = 0;
            while (pos < leveling.Length)
            {
                pos = leveling.IndexOf('{', pos) + 1;
                if (pos == 0)
                    break;
                pos_end = leveling.IndexOf('}', pos);
                if (pos_end < 0)
                    break;
                leveling_array.Add(leveling.Substring(pos, pos_end - pos));
                pos = pos_end + 1;
            }

            

            // Element, effect and leveling-group counts must all match, or no stack is built and
            // null is returned.
            if (elements_array.Length != effect_array.Length ||
                elements_array.Length != leveling_array.Count)
            {
                Console.WriteLine("DarkletEffectsStack make error, effects length : {0}, but attribute_elements has only {1} ",
                                    effect_array.Length, elements_array.Length);
                return null;
            }

            string[] increment_array = increment.Split(',');
            string[] base_array = base_stat.Split(',');

            DarkletEffectsStack res = new DarkletEffectsStack();

            // Example: elements "Fire,Water", effects "1,4", leveling "{1,2,3}{Lerp}", increment
            // "0,5", base "0,100" give Fire elementAddition with table {1,2,3}, then Water heal
            // with base 100 rising 5 per level.
            for (int i = 0; i < elements_array.Length; ++i)
            {
                try
                {
                    float inc = 0;
                    if (i < increment_array.Length)
                    {
                        inc = float.Parse(increment_array[i]);
                    }
                    float base_stat_f = 0;
                    if (i < base_array.Length)
                    {
                        base_stat_f = float.Parse(base_array[i]);
                    }
                    // An element name Enum.Parse rejects throws ArgumentException and a
                    // non-numeric increment or base throws FormatException; either way that entry
                    // is logged and skipped, so the stack can hold fewer attributes than there are
                    // elements.
                    res.AddAttr(effect_array[i], (Elements)Enum.Parse(typeof(Elements), elements_array[i]), leveling_array[i], inc, base_stat_f);
                }
                catch (ArgumentException)
                {
                    Console.WriteLine("Not a valid element : {0}", elements_array[i]);
                } 
                catch (FormatException)
                {
                    Console.WriteLine("Not a valid increment or base for element : {0}", elements_array[i]);
                }
            }
            return res;
        }
    }

	/// <summary>
	/// Only the eight ProtoMember properties are serialized; the public fields from Rank to
	/// SkillMagnitude, UID included, are not, so after a load they hold defaults until set again.
	/// </summary>
	[ProtoContract]
	public class DarkletInstance : IEquatable<DarkletInstance>
	{		
		public Ranks Rank;
		public Elements FirstElement;
		public Elements SecondElement;
		public string Name;
		public int[] Descriptions;
		public string[] SpriteNames;
		public int MaxLevel;
		public DarkletEffectsStack Attributes;
		public int UID;
		public int LeaderSkill;
		public int SkillMagnitude;

        [ProtoMember(1)]
		public DateTime Time {get;set;}
        [ProtoMember(2)]
		public int DarkletTypeID {get;set;} // Database ID
        [ProtoMember(3)]
		public int Level {get;set;}
        [ProtoMember(4)]
		public bool Favorited {get;set;}
        [ProtoMember(5)]
		public bool Selected {get;set;}
        [ProtoMember(6)]
		public int ToNextLevel{get;set;}
        [ProtoMember(7)]
		public bool New {get;set;}
        [ProtoMember(8)]
        public int Slot {get;set;}

		public DarkletInstance()
		{

		}
		/// <summary>
		/// Time takes the local clock and every new instance starts at level 1.
		/// </summary>
		public DarkletInstance(int darklet_id)
		{
			Time = DateTime.Now;
			DarkletTypeID = darklet_id;
			Level = 1;
		}

		#region IEquatable
		/// <summary>
		/// Two instances are equal when their UIDs match, whatever the other fields hold.
		/// Equals(object) is not overridden, so object.Equals still compares by reference.
		/// </summary>
		public bool Equals(DarkletInstance darklet)
		{
			if(darklet == null) return false;
			else if(UID != darklet.UID) return false;
			return true;
		}
		/// <summary>
		/// The hash uses UID alone, matching Equals, so instances with the same UID land in the
		/// same hash bucket.
		/// </summary>
		public override int GetHashCode() { return UID; }
		#endregion
    }
    
	/// <summary>
	/// Names, descriptions and sprites are kept as int IDs rather than text; the effect stack is
	/// serialized with the type as member 8.
	/// </summary>
	[ProtoContract]
	public class DarkletType
	{
		[ProtoMember(1)] 
		public Ranks Rank {get;set;}
		[ProtoMember(2)] 
		public Elements FirstElement {get;set;}
		[ProtoMember(3)] 
		public Elements SecondElement {get;set;}
		[ProtoMember(4)] 
		public int NameID{get;set;}
		[ProtoMember(5)] 
		public int[] Descriptions {get;set;}
		[ProtoMember(6)]
		public int[] SpriteNames {get;set;}
		[ProtoMember(7)] 
		public int MaxLevel {get;set;}
        [ProtoMember(8)]
		public DarkletEffectsStack Attributes{get;set;}

		[ProtoMember(9)]
		public int EvTgtID {get;set;} //evolution stuff
		[ProtoMember(10)]
		public int[] EvReqIDs {get;set;} //evolution stuff
		
		[ProtoMember(11)]
		public int TypeID {get;set;}
		[ProtoMember(12)]
		public int LeaderSkill {get;set;}
		[ProtoMember(13)]
		public int SkillMagnitude {get;set;}
		
		public DarkletType()
		{
		}

		public DarkletType(Ranks rank, Elements element, Elements second_element, int name, int[] description, int[] sprite, int maxlevel, DarkletEffectsStack attributes, int evolveTgt, int[] evolveList, int type, int leaderSkill, int skillMagnitude) 
		{
			
			Rank = rank;
			FirstElement = element;			
			SecondElement = second_element;
			NameID = name;
			Descriptions = description;
			SpriteNames = sprite;
			MaxLevel = maxlevel;
			Attributes = attributes;
			
			EvTgtID = evolveTgt;			
			EvReqIDs = evolveList;
			
			TypeID = type;
			
			LeaderSkill = leaderSkill;
			SkillMagnitude = skillMagnitude;
		}
	}
	
	/// <summary>
	/// Keeps the effect as the EquipmentEffects enum itself, unlike DarkletAttribute, which stores
	/// a raw int.
	/// </summary>
	[ProtoContract]
	public class EquipmentAttribute
	{
		[ProtoMember(1)]
		public Elements mEffectElement {get;set;}
		[ProtoMember(2)]
		public EquipmentEffects mEffectID { get; set; }
		[ProtoMember(3)]
		public int mEffectPower { get; set; }

		public EquipmentAttribute() { }
		public EquipmentAttribute(EquipmentEffects effect, Elements effect_element, int power)
		{
			mEffectID = effect;
			mEffectElement = effect_element;
			mEffectPower = power;
		}

		public EquipmentEffects GetEffect() { return mEffectID; }
		public Elements GetElement() { return mEffectElement; }
	}
	
	[ProtoContract]
	public class EquipmentType
	{
		[ProtoMember(1)]
		public int mEquipmentLevel {get;set;}
		[ProtoMember(2)]
		public int mNameID { get; set; }

		[ProtoMember(3)]
		public int[] mDescID { get; set; }
		[ProtoMember(4)]
		public int[] mSpriteID { get; set; }
		[ProtoMember(5)]
		public int mTokensNeeded { get; set; }
		[ProtoMember(6)]
		public int[] mCost { get; set; }
		[ProtoMember(7)]
		public int mTypeID { get; set; }
		[ProtoMember(8)]
		public int mParentTypeID { get; set; }

        [ProtoMember(9)]
		public List<EquipmentAttribute> mAttributes {get;set;}

		/// <summary>
		/// Read-only aliases of the m-prefixed properties; only those carry ProtoMember, so the
		/// aliases add nothing to saved data.
		/// </summary>
		public int Level {get { return mEquipmentLevel; }}
		public int TypeID {get {return mTypeID; }}
		public int ParentTypeID {get {return mParentTypeID; }}
		public int NameID {get {return mNameID; }}
		public int[] DescIDs {get {return mDescID; }}
		public int[] SpriteIDs {get {return mSpriteID; }}
		public int Tokens {get {return mTokensNeeded; }}
		public int[] Cost {get {return mCost; }}
				
		public EquipmentType()
		{
		}
		
		public EquipmentType(int level, int name, int[] description, int[] sprite, int tokens, int[] cost, int type, int parent_type, List<EquipmentAttribute> attributes)
		{
			mEquipmentLevel = level;
			mNameID = name;
			mDescID = description;
			mSpriteID = sprite;
			mTokensNeeded = tokens;
			mCost = cost;
			mTypeID = type;
			mParentTypeID = parent_type;
			mAttributes = attributes;
		}
	}

	/// <summary>
	/// The constructor creates the list, so it is never null even when no IDs are added.
	/// </summary>
	[ProtoContract]
	public class GachaGroup
	{
		[ProtoMember(1)]
		public List<int> mList {get;set;}

        public GachaGroup()
		{
			mList = new List<int>();
		}
	}
	
	[ProtoContract]
	public class GachaType
	{
		[ProtoMember(1)]
		public int mNameID {get;set;}
		[ProtoMember(2)]
		public List<int> mGroupList {get;set;}

		[ProtoMember(3)]
		public List<float> mGroupListsProbability {get;set;}
		
		/// <summary>
		/// Both lists start empty but non-null, so code reading them needs no null check.
		/// </summary>
		public GachaType()
		{
			mGroupList = new List<int>();
			mGroupListsProbability = new List<float>();
		}
	}
	#endregion
