using System;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // The JalmeBex maintenance screen: moving a scanned or typed tag on to its next phase.
    [Collection("phone")]
    public class MaintainTests
    {
        const string Code = "MAYLOCXXXXXXXX000123";

        // A tag whose phase is not flagged last but has no phase of the next order, scanned or typed, stays in its
        // phase with its due date, as a tag whose phase is not listed does; the scan does not crash the app.
        [Fact]
        public void ATagWhosePhaseHasNoSuccessorStaysInIt()
        {
            using var run = new Run();
            var phase = run.Post("MaintainPhase", new { Id = Guid.Empty, Name = "Đợt 1", PhaseOrder = 1, NextMaintainDays = 30, IsLastMaintainTimeInCircle = false });
            run.Post("Tag", new { Id = Guid.Empty, Tag = Code, IdLastMaintainPhase = phase["Id"], LastMaintainPhaseName = "Đợt 1", LastMaintainDate = Run.Today });
            run.Start();
            var expected = ("Đợt 1", (DateTime?)Run.Today);

            var scan = run.Phone.OnMainThread(() => new JalmeBex_MaintainViewModel());
            run.Execute(() => scan.ScanQR4MaintainCommand);
            run.Do("scan " + Code);
            Assert.Equal(expected, run.Phone.OnMainThread(() => (scan.SelectedTagItem.LastMaintainPhaseName, scan.SelectedTagItem.LastMaintainDate)));

            var search = run.Phone.OnMainThread(() => new JalmeBex_MaintainViewModel());
            run.Phone.OnMainThread(() => search.SelectedTagItem.Tag = Code);
            run.Execute(() => search.SearchQR4MaintainCommand);
            Assert.Equal(expected, run.Phone.OnMainThread(() => (search.SelectedTagItem.LastMaintainPhaseName, search.SelectedTagItem.LastMaintainDate)));
        }
    }
}
