/*
 * Builds a two-attribute effects stack from table text and prints each attribute's description and
 * its value at levels 1 to 3. It then writes a darklet definition, a darklet record and an
 * equipment record into one file and reads them back. The three objects go out as consecutive
 * protobuf-net messages, each with a base-128 length prefix and its own field number 1, 2 or 3, so
 * the reads must come in the same order with the same numbers. File.Create replaces any existing
 * file at the path on each run.
 */
using System;
using System.IO;
using Darklet_Data;
using DDDatabase;
using ProtoBuf;

// A caller's part: reads one row of data-table text into a DarkletType, makes a player's records,
// saves all three to the file named by the first argument and loads them back.
string path = args.Length > 0 ? args[0] : "darklets.bin";

// Fire (effect 1) reads its levels from the table 10, 12, 15. Water (effect 3) is Lerp, so it uses
// increment 2.5 and base 10 from the last two columns, giving 10, 12.5 and 15 at levels 1 to 3.
DarkletEffectsStack stack = DarkletEffectsStack.Make("Fire,Water", "1,3", "{10,12,15}{Lerp}", "0,2.5", "0,10");
DarkletType type = new DarkletType(Ranks.A, Elements.Fire, Elements.Water, 100, new[] { 101 }, new[] { 102 }, 30, stack, 0, null, 7, 0, 0);
foreach (string line in stack.GetAllAttr())
    Console.WriteLine(line);
// Level stops at 3 because the Fire table has three entries, and level 4 would throw
// ArgumentOutOfRangeException.
for (int i = 0; i < stack.Count; ++i)
    for (int level = 1; level <= 3; ++level)
        Console.WriteLine("{0} at level {1}: {2}", stack.Get(i).GetElement(), level, stack.Get(i).CalculateAttrValue(level));

// The record refers to its definition only by TypeID and starts at level 1.
DarkletInstance darklet = new DarkletInstance(type.TypeID) { Slot = 2 };
EquipmentInstance equipment = new EquipmentInstance(12) { Equip = 1 };

using (FileStream file = File.Create(path))
{
    Serializer.SerializeWithLengthPrefix(file, type, PrefixStyle.Base128, 1);
    Serializer.SerializeWithLengthPrefix(file, darklet, PrefixStyle.Base128, 2);
    Serializer.SerializeWithLengthPrefix(file, equipment, PrefixStyle.Base128, 3);
}

using (FileStream file = File.OpenRead(path))
{
    DarkletType loadedType = Serializer.DeserializeWithLengthPrefix<DarkletType>(file, PrefixStyle.Base128, 1);
    DarkletInstance loadedDarklet = Serializer.DeserializeWithLengthPrefix<DarkletInstance>(file, PrefixStyle.Base128, 2);
    EquipmentInstance loadedEquipment = Serializer.DeserializeWithLengthPrefix<EquipmentInstance>(file, PrefixStyle.Base128, 3);
    Console.WriteLine("Loaded from {0}:", path);
    Console.WriteLine("DarkletType {0}, rank {1}, {2} attributes:", loadedType.TypeID, loadedType.Rank, loadedType.Attributes.Count);
    foreach (string line in loadedType.Attributes.GetAllAttr())
        Console.WriteLine("  " + line);
    Console.WriteLine("DarkletInstance of type {0}, level {1}, slot {2}, made {3}", loadedDarklet.DarkletTypeID, loadedDarklet.Level, loadedDarklet.Slot, loadedDarklet.Time);
    Console.WriteLine("EquipmentInstance of type {0}, level {1}, slot {2}, made {3}", loadedEquipment.TypeID, loadedEquipment.Level, loadedEquipment.Equip, loadedEquipment.Time);
}
