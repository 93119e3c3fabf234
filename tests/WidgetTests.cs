/*
 * Checks that the seek bar, gesture lock and picker wrappers pass their settings through to the
 * native widgets and turn dragged touch sequences into their events. Drag sends one touch event
 * for each coordinate pair. CheckBar is shared by the three seek bar tests: it sets the range and
 * looks through a dynamic wrapper, reads them back from the native view and checks the events from
 * one drag. Other tests check seek bar clamping, the gesture pattern string and the picker's lists
 * and wheel event.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Com.Hdl.Widget.Pickerview.View;
using Com.Renveto.Widget;
using Shared;
using Xunit;

namespace Tests
{
    public class WidgetTests
    {
        // Down at the first point, moves through the middle ones, up at the last.
        static void Drag(Shared.View view, params float[] xy)
        {
            for (int i = 0; i < xy.Length; i += 2)
            {
                // Down is tested first, so a single pair sends only Down. With three pairs, i is 0
                // (Down), 2 (Move) and 4, which equals xy.Length - 2 (Up).
                var action = i == 0 ? MotionEventActions.Down : i == xy.Length - 2 ? MotionEventActions.Up : MotionEventActions.Move;
                view.AndroidView.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, xy[i], xy[i + 1], 0));
            }
        }

        // The wrappers share no type, so dynamic: range and looks, then a drag past the frame's end.
        static T CheckBar<T>(dynamic bar) where T : RenvetoSeekBar<T>
        {
            // T must derive from RenvetoSeekBar<T>, so the cast below works for all three native
            // bars.
            bar.MinValue = 10;
            bar.MaxValue = 50;
            bar.ProgressBarUnitSring = "%";
            bar.ProgressTextColor = 0x80112233u;
            bar.ProgressTextSize = 14;
            // The chained assignment sets all three flags to true.
            bar.IsClickable = bar.IsProgressTextShow = bar.IsOffline = true;
            var n = (T)bar.AndroidView;
            Assert.Equal(("%", 0x80112233u, 14, true, true, true), (n.ProgressBarUnitSring, (uint)n.ProgressTextColor.ToArgb(), n.ProgressTextSize, n.IsClickable, n.IsProgressTextShow, n.IsOffline));
            var log = new List<string>();
            // A lambda can't be assigned to a dynamic member without a delegate type, so each
            // handler is cast to its EventHandler.
            bar.OnStartTrackingTouchEvent += (EventHandler<bool>)((s, e) => log.Add("start " + e));
            bar.OnProgressChangedEvent += (EventHandler<int>)((s, p) => log.Add("" + p));
            bar.OnStopTrackingTouchEvent += (EventHandler<int>)((s, p) => log.Add("stop " + p));
            // On a 200-wide bar with range 10 to 50, x 100 is halfway, giving 10 + 40 / 2 = 30. x
            // 250 lies past the end and clamps to 50, which the stop event also reports.
            n.Layout(0, 0, 200, 40);
            Drag(bar, 0, 20, 100, 20, 250, 20);
            Assert.Equal(new[] { "start True", "30", "50", "stop 50" }, log);
            return n;
        }

        [Fact]
        public void ArcScaleSeekBarKeepsItsLooksAndReportsADrag()
        {
            Host.Launch();
            var bar = new ArcScaleSeekBar();
            // The two colours come back as the native StartColor and EndColor.
            bar.SetProgressBarColors(0xFF445566, 0x01020304);
            var n = CheckBar<RENVETOArcScaleSeekBar>(bar);
            Assert.Equal((0xFF445566u, 0x01020304u), ((uint)n.StartColor.ToArgb(), (uint)n.EndColor.ToArgb()));
        }

        [Fact]
        public void CurtainSeekBarKeepsItsLooksAndReportsADrag()
        {
            Host.Launch();
            // CurtainPaddingLeftRight shows up on the native bar as CurtainPadding.
            var n = CheckBar<HDLOACCurtainSeekBar>(new CurtainSeekBar { CurtainPaddingLeftRight = 6, CurtainPaddingTop = 8 });
            Assert.Equal((6, 8), (n.CurtainPadding, n.CurtainPaddingTop));
        }

        [Fact]
        public void CurtainRollSeekBarKeepsItsLooksAndReportsADrag()
        {
            Host.Launch();
            var n = CheckBar<RENVETORollCurtainSeekBar>(new CurtainRollSeekBar { CurtainPaddingLeftRight = 6, CurtainPaddingTop = 8 });
            Assert.Equal((6, 8), (n.CurtainPadding, n.CurtainPaddingTop));
        }

        [Fact]
        public void SeekBarProgressStaysWithinAChangingRange()
        {
            Host.Launch();
            // The initializer sets MinValue and MaxValue before Progress, so 80 is clamped to 50.
            var bar = new CurtainSeekBar { MinValue = 10, MaxValue = 50, Progress = 80 };
            Assert.Equal(50, bar.Progress);
            bar.Progress = 5;
            Assert.Equal(10, bar.Progress);
            // Raising the minimum above the current 10 pulls progress up to 20. Lowering the
            // maximum to 30 below 45 pulls it down to 30.
            bar.MinValue = 20;
            Assert.Equal(20, bar.Progress);
            bar.Progress = 45;
            bar.MaxValue = 30;
            Assert.Equal(30, bar.Progress);
        }

        [Fact]
        public void GestureLockReportsThePatternAndKeepsColoursAndState()
        {
            Host.Launch();
            var pad = new Shared.GestureLockView { LockViewCorrectColor = 0x80112233, LockViewErrorColor = 0xFF445566 };
            var n = (Com.Hdl.Widget.Gesturelock.GestureLockView)pad.AndroidView;
            (string, int) verified = default;
            pad.OnLockVerifyEvent = (points, count) => verified = (points, count);
            n.Layout(0, 0, 300, 300);
            // On a 300 by 300 pad with cells numbered 1 to 9 row by row, the points hit cells 1,
            // 2, 6, 2 and 8. The second visit to 2 adds nothing, giving "1268" and a count of 4.
            Drag(pad, 50, 50, 150, 50, 250, 150, 150, 50, 150, 250);
            Assert.Equal(("1268", 4), verified);
            // The correct colour is used for both touched and matched paths, and the error colour
            // for unmatched paths.
            Assert.Equal((0x80112233u, 0x80112233u, 0xFF445566u), ((uint)n.TouchedPathColor.ToArgb(), (uint)n.MatchedPathColor.ToArgb(), (uint)n.UnmatchedPathColor.ToArgb()));
            // Assert.Same expects the shared Java Boolean constants, not new boxed values.
            pad.showCorrectStatus(true);
            Assert.Same(Java.Lang.Boolean.True, n.LockViewMatchedState);
            pad.showCorrectStatus(false);
            Assert.Same(Java.Lang.Boolean.False, n.LockViewMatchedState);
        }

        [Fact]
        public void PickerGetsItsListsAndReportsATurnedWheel()
        {
            Host.Launch();
            var picker = new UIPickerView();
            var n = (HDLPickerViewNT)picker.AndroidView;
            // The second list holds one sub-list for each first-list item: "A" gets three entries
            // and "B" gets one.
            picker.setPicker(new List<string> { "A", "B" }, new List<List<string>> { new List<string> { "a1", "a2", "a3" }, new List<string> { "b1" } });
            picker.setTextColorCenter(0xFF112233, 1);
            picker.setCurrentItems(0, 1, 0);
            int[] selected = null;
            picker.OnSelectChangeEvent = (a, b, c) => selected = new[] { a, b, c };
            n.Layout(0, 0, 200, 500);
            // The 100-pixel upward drag at x 150 turns the second wheel from a2 to a3, so the
            // event reports 0, 2, 0.
            Drag(picker, 150, 300, 150, 200);
            Assert.Equal(new[] { "A", "B" }, n.Options1Items);
            Assert.Equal(new[] { new[] { "a1", "a2", "a3" }, new[] { "b1" } }, n.Options2Items);
            Assert.Equal(0xFF112233u, (uint)n.TextColorCenter[1].ToArgb());
            Assert.Equal(new[] { 0, 2, 0 }, selected);
            // setNPicker takes three separate lists, and the second one ends up wrapped as a
            // single sub-list.
            picker.setNPicker(new List<string> { "x" }, new List<string> { "y" }, new List<string> { "z" });
            Assert.Equal(new[] { "x", "y", "z" }, new[] { n.Options1Items[0], n.Options2Items[0][0], n.Options3Items[0] });
        }

        [Fact]
        public void PickerIgnoresAFirstListThatIsNullOrOfAnotherLength()
        {
            Host.Launch();
            var picker = new UIPickerView();
            var n = (HDLPickerViewNT)picker.AndroidView;
            var second = new List<List<string>> { new List<string> { "a1" } };
            picker.setPicker(new List<string> { "A" }, second);
            // A null first list and a two-item first list against a one-item second list are both
            // ignored, so "A" and "a1" remain.
            picker.setPicker(null, second);
            picker.setPicker(new List<string> { "A", "B" }, second);
            Assert.Equal(new[] { "A" }, n.Options1Items);
            Assert.Equal(new[] { new[] { "a1" } }, n.Options2Items);
        }
    }
}
