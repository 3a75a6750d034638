/*
 * Checks how DarkletEffectsStack.Make turns five parallel text columns (elements, effect IDs,
 * brace-grouped level tables, increments, bases) into attributes, and how an attribute computes
 * its value. Make returns null when the columns disagree, drops just the rows whose element or
 * increment fails to parse, and falls back to effect ID -1 or the linear formula when those
 * entries are bad. The linear value is base + increment × (level − 1), and a table is read with
 * level 1 at index 0.
 */
using System;
using Darklet_Data;
using Xunit;

public class EffectsStackTests
{
    [Fact]
    public void MakeReadsTableAndLerpGroups()
    {
        // The second group is Lerp, so that attribute has no table and keeps increment 2.5 and
        // base 10 instead. Effect IDs 1 and 3 map to elementAddition and shield.
        DarkletEffectsStack stack = DarkletEffectsStack.Make("Fire,Water", "1,3", "{1,2,3}{Lerp}", "0,2.5", "0,10");

        Assert.Equal(2, stack.Count);
        Assert.Equal(Elements.Fire, stack.Get(0).GetElement());
        Assert.Equal(Effects.elementAddition, stack.Get(0).GetEffect());
        Assert.Equal(new float[] { 1, 2, 3 }, stack.Get(0).mLevelProgression);
        Assert.Equal(Elements.Water, stack.Get(1).GetElement());
        Assert.Equal(Effects.shield, stack.Get(1).GetEffect());
        Assert.Null(stack.Get(1).mLevelProgression);
        Assert.Equal(2.5f, stack.Get(1).mLinearIncrement);
        Assert.Equal(10f, stack.Get(1).mBase);
    }

    /// <summary>
    /// The first case has two elements but one effect, and the second has one leveling group for
    /// two rows. The third has an empty effects column.
    /// </summary>
    [Theory]
    [InlineData("Fire,Water", "1", "{1}{2}")]
    [InlineData("Fire,Water", "1,2", "{1}")]
    [InlineData("Fire", "", "{1,2}")]
    public void MakeReturnsNullWhenCountsDiffer(string elements, string effects, string leveling)
    {
        Assert.Null(DarkletEffectsStack.Make(elements, effects, leveling, "0", "0"));
    }

    [Fact]
    public void MakeSkipsOnlyTheAttributeThatDoesNotParse()
    {
        // Lowercase "fire" and the third row, whose increment is "x", are dropped. Air is kept
        // with base 0 even though the bases column has only three entries.
        DarkletEffectsStack stack = DarkletEffectsStack.Make("fire,Water,Ice,Air", "1,2,3,4", "{1}{2}{3}{4}", "0,0,x,0", "0,0,0");
        Assert.Equal(2, stack.Count);
        Assert.Equal(Elements.Water, stack.Get(0).GetElement());
        Assert.Equal(Elements.Air, stack.Get(1).GetElement());
        Assert.Equal(0f, stack.Get(1).mBase);

        // A bad increment here yields an empty stack, not null.
        Assert.Equal(0, DarkletEffectsStack.Make("Fire", "1", "{1,2}", "", "0").Count);
    }

    [Fact]
    public void MakeFallsBackOnBadTableAndEffectID()
    {
        // The effect "x" becomes -1, and the table with "y" is discarded, so the value falls back
        // to linear: 5 + 2 × (3 − 1) = 9.
        DarkletEffectsStack stack = DarkletEffectsStack.Make("Fire", "x", "{1,y}", "2", "5");
        DarkletAttribute attr = stack.Get(0);

        Assert.Equal(-1, attr.mEffectID);
        Assert.Null(attr.mLevelProgression);
        Assert.Equal(9f, attr.CalculateAttrValue(3));

        // An empty effect entry also gives -1 without affecting the next row.
        stack = DarkletEffectsStack.Make("Fire,Water", ",3", "{1}{2}", "0,0", "0,0");
        Assert.Equal(-1, stack.Get(0).mEffectID);
        Assert.Equal(3, stack.Get(1).mEffectID);
    }

    [Fact]
    public void CalculateAttrValueIsLinearOrReadsTheTable()
    {
        // 10 + 2.5 × (4 − 1) = 17.5.
        Assert.Equal(17.5f, new DarkletAttribute(1, Elements.Fire, null, 2.5f, 10).CalculateAttrValue(4));

        DarkletAttribute table = new DarkletAttribute(1, Elements.Fire, new float[] { 10, 12, 15 });
        Assert.Equal(10f, table.CalculateAttrValue(1));
        Assert.Equal(15f, table.CalculateAttrValue(3));
        Assert.Throws<ArgumentOutOfRangeException>(() => table.CalculateAttrValue(4));
    }

    [Fact]
    public void StackDescribesAndAnswersQueries()
    {
        DarkletEffectsStack stack = new DarkletEffectsStack();
        Assert.Equal(0, stack.Count);
        stack.AddAttr(1, Elements.Fire, "{1,2,3}", 0, 0);
        stack.AddAttr(3, Elements.Water, "{Lerp}", 2.5f, 10);

        // Table attributes echo their braces. Lerp attributes show base and increment instead.
        Assert.Equal(new[] {
            "Effect ID : 1 Element : Fire Leveling : {1,2,3}",
            "Effect ID : 3 Element : Water Leveling : {Lerp(base:10)(increment:2.5)}" }, stack.GetAllAttr());
        Assert.True(stack.HasAttribute(Effects.shield));
        Assert.False(stack.HasAttribute(Effects.heal));
        Assert.Equal(Elements.Water, stack.Get(1).GetElement());
        Assert.Equal(2, stack.Count);
    }
}
