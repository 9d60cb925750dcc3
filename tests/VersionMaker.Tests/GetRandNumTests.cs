/*
 * Calls GetRandNum twenty times with bounds 1.5 and 2.5 and a digit count of 2, asserting each
 * result lies in range and is rounded.
 */
using System;
using Xunit;

namespace VersionMaker.Tests
{
    public class GetRandNumTests
    {
        [Fact]
        public void GetRandNum_StaysInRangeWithTwoDecimals()
        {
            VersionMaker maker = new VersionMaker();
            for (int i = 0; i < 20; i++)
            {
                float r = maker.GetRandNum(1.5f, 2.5f, 2);
                Assert.True(r >= 1.5f && r < 2.5f, "out of [1.5, 2.5): " + r);
                // A value passes only if rounding it to two places leaves it unchanged, so 1.73
                // passes but 1.734 fails.
                Assert.Equal((float)Math.Round(r, 2), r);
            }
        }
    }
}
