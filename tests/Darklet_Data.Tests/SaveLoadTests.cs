/*
 * Runs player records and definition types through a protobuf-net save and load in memory and
 * checks which values come back. Darklet and equipment records keep their level, slot or equip,
 * flags and creation time to the tick, but UID and Name return as defaults, so they are not part
 * of the saved form. Equality is by UID for darklets and by TypeID for equipment. Definitions keep
 * their nested effects stack or attribute list, and an empty stack still loads as a usable empty
 * object.
 */
using System.Collections.Generic;
using System.IO;
using Darklet_Data;
using DDDatabase;
using ProtoBuf;
using Xunit;

public class SaveLoadTests
{
    /// <summary>
    /// Serializes into a fresh memory stream and deserializes a new instance from it. Resetting
    /// Position to 0 is required; otherwise the read would start at the end of the written data and
    /// find nothing.
    /// </summary>
    static T RoundTrip<T>(T value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, value);
            stream.Position = 0;
            return Serializer.Deserialize<T>(stream);
        }
    }

    [Fact]
    public void NewRecordsStartAtLevelOneAndCompareByID()
    {
        DarkletInstance darklet = new DarkletInstance(5) { UID = 1 };
        EquipmentInstance equipment = new EquipmentInstance(12);
        Assert.Equal(1, darklet.Level);
        Assert.Equal(1, equipment.Level);

        // A different type with the same UID still counts as equal, and the same type with another
        // UID does not. For equipment, only TypeID matters, so a level change keeps it equal.
        Assert.True(darklet.Equals(new DarkletInstance(6) { UID = 1 }));
        Assert.False(darklet.Equals(new DarkletInstance(5) { UID = 2 }));
        Assert.True(equipment.Equals(new EquipmentInstance(12) { Level = 4 }));
        Assert.False(equipment.Equals(new EquipmentInstance(13)));
        Assert.False(equipment.Equals(null));
    }

    [Fact]
    public void PlayerRecordsKeepOnlyProtoMembers()
    {
        // UID 9 and Name "x" are set here only to show that they do not survive the round trip.
        DarkletInstance darklet = new DarkletInstance(5) { Level = 3, Favorited = true, ToNextLevel = 40, Slot = 2, UID = 9, Name = "x" };
        DarkletInstance loaded = RoundTrip(darklet);
        Assert.Equal(darklet.Time.Ticks, loaded.Time.Ticks);
        Assert.Equal(5, loaded.DarkletTypeID);
        Assert.Equal(3, loaded.Level);
        Assert.True(loaded.Favorited);
        Assert.Equal(40, loaded.ToNextLevel);
        Assert.Equal(2, loaded.Slot);
        Assert.Equal(0, loaded.UID);
        Assert.Null(loaded.Name);

        EquipmentInstance equipment = new EquipmentInstance(12) { Equip = 1, New = true, mToken = 3, mName = "y" };
        EquipmentInstance loadedEquipment = RoundTrip(equipment);
        Assert.Equal(equipment.Time.Ticks, loadedEquipment.Time.Ticks);
        Assert.Equal(12, loadedEquipment.TypeID);
        Assert.Equal(1, loadedEquipment.Level);
        Assert.Equal(1, loadedEquipment.Equip);
        Assert.True(loadedEquipment.New);
        Assert.Equal(3, loadedEquipment.mToken);
        Assert.Null(loadedEquipment.Name);
    }

    [Fact]
    public void DefinitionsSurviveSaveAndLoad()
    {
        DarkletEffectsStack stack = DarkletEffectsStack.Make("Fire,Water", "1,3", "{10,12,15}{Lerp}", "0,2.5", "0,10");
        // The stack is compared through its descriptions. The Fire table still yields 15 at level
        // 3 after loading.
        DarkletType type = RoundTrip(new DarkletType(Ranks.S, Elements.Fire, Elements.Water, 100, new[] { 101 }, new[] { 102 }, 30, stack, 8, new[] { 3, 4 }, 7, 2, 50));
        Assert.Equal(Ranks.S, type.Rank);
        Assert.Equal(Elements.Water, type.SecondElement);
        Assert.Equal(new[] { 3, 4 }, type.EvReqIDs);
        Assert.Equal(50, type.SkillMagnitude);
        Assert.Equal(stack.GetAllAttr(), type.Attributes.GetAllAttr());
        Assert.Equal(15f, type.Attributes.Get(0).CalculateAttrValue(3));

        List<EquipmentAttribute> attributes = new List<EquipmentAttribute> { new EquipmentAttribute(EquipmentEffects.crit_rate, Elements.Air, 5) };
        // The seventh and eighth arguments come back as TypeID 20 and ParentTypeID 19, and the
        // sixth as Cost.
        EquipmentType equipment = RoundTrip(new EquipmentType(2, 200, new[] { 201 }, new[] { 202 }, 10, new[] { 1, 2 }, 20, 19, attributes));
        Assert.Equal(20, equipment.TypeID);
        Assert.Equal(19, equipment.ParentTypeID);
        Assert.Equal(new[] { 1, 2 }, equipment.Cost);
        Assert.Equal(EquipmentEffects.crit_rate, equipment.mAttributes[0].GetEffect());
        Assert.Equal(Elements.Air, equipment.mAttributes[0].GetElement());
        Assert.Equal(5, equipment.mAttributes[0].mEffectPower);

        // The gacha and group lists are filled in place with AddRange rather than assigned.
        GachaType gacha = new GachaType { mNameID = 300 };
        gacha.mGroupList.AddRange(new[] { 1, 2 });
        gacha.mGroupListsProbability.AddRange(new[] { 0.75f, 0.25f });
        GachaType loadedGacha = RoundTrip(gacha);
        Assert.Equal(300, loadedGacha.mNameID);
        Assert.Equal(new[] { 1, 2 }, loadedGacha.mGroupList);
        Assert.Equal(new[] { 0.75f, 0.25f }, loadedGacha.mGroupListsProbability);
        GachaGroup group = new GachaGroup();
        group.mList.AddRange(new[] { 5, 6, 7 });
        Assert.Equal(new[] { 5, 6, 7 }, RoundTrip(group).mList);
    }

    [Fact]
    public void EmptyStackSurvivesSaveAndLoad()
    {
        // Lowercase "fire" makes Make return an empty stack. After loading, Attributes is still an
        // object with zero entries that answers queries.
        DarkletType type = new DarkletType { Attributes = DarkletEffectsStack.Make("fire", "1", "{1}", "0", "0") };
        DarkletEffectsStack loaded = RoundTrip(type).Attributes;
        Assert.Equal(0, loaded.Count);
        Assert.False(loaded.HasAttribute(Effects.elementAddition));
        Assert.Empty(loaded.GetAllAttr());
    }
}
