/*
 * Checks two helpers against worked values. One is a fixed-size History that keeps the newest
 * entry first. The other is a tween step that moves a float toward a target by at most a given
 * amount.
 */
using HistoryGeneric;
using Library.Helper;
using Xunit;

namespace Game.Tests
{
    public class HelperTests
    {
        [Fact]
        public void HistoryKeepsNewestFirstAndDropsTheOldestWhenFull()
        {
            var history = new History<int>(3);
            for (int i = 1; i <= 4; i++)
                history.push(i);
            Assert.Equal(new[] { 4, 3, 2 }, history.ToArray());

            Assert.Equal(4, history.Pop());
            // After a pop the remaining entries move up one place, and the freed last slot reads
            // 0, the default for int.
            Assert.Equal(new[] { 3, 2, 0 }, history.ToArray());
        }

        [Fact]
        public void TweenTowardsStepsAndSnapsOntoTheTarget()
        {
            float value = 10f;
            PeldezaMath.GET.TweenTowards(ref value, 3f, 5f);
            Assert.Equal(5f, value);
            // From 5 the target 3 is within the step of 5, so the value snaps onto 3; from 3
            // toward 4 a step of 0.25 gives 3.25.
            PeldezaMath.GET.TweenTowards(ref value, 3f, 5f);
            Assert.Equal(3f, value);
            PeldezaMath.GET.TweenTowards(ref value, 4f, 0.25f);
            Assert.Equal(3.25f, value);
        }
    }
}
