/*
 * Checks Process.Clone, which copies parts and worksteps and moves every cross-reference onto the
 * copies, plus the name lookup and display text of processes. The clone test builds a small graph
 * where one part points to a workstep, that workstep lists the part and names the other part as
 * reference, and then checks that each link lands on the copy while the original keeps its own
 * links.
 */
using SharedDatabase.Entities;
using SharedDatabase.Resources;
using Xunit;

namespace SharedDatabase.Tests
{
    public class ProcessTests
    {
        [Fact]
        public void CloneCopiesPartsAndRelinksWorkstepsToTheCopy()
        {
            var ori = new Process("Line") { Description = "d", ReleaseNotes = "n", CreatedBy = "ann", ApprovedBy = "boss", ReleaseStatus = ReleaseStatus.Released };
            var housing = new Part("Housing", ori, "h") { StepNumber = 1, DefaultCode = "H1" };
            var register = new Part("Register", ori, "r") { StepNumber = 2 };
            ori.Parts.Add(housing);
            ori.Parts.Add(register);
            var step = new Workstep(1, "Assembly", ori) { Description = "a", CheckPartNr = 2, AllowRepairs = true, ReferencePart = register };
            step.Parts.Add(housing);
            housing.Workstep = step;
            ori.Worksteps.Add(step);

            // The copy gets the new name and creator, an empty approver and In_preparation status
            // whatever the original's status; without a creator argument the original's CreatedBy
            // is kept, as the last line shows.
            var copy = ori.Clone("Line 2", "bob");

            Assert.Equal(new object[] { "Line 2", "d", "n", "bob", "", ReleaseStatus.In_preparation },
                new object[] { copy.Name, copy.Description, copy.ReleaseNotes, copy.CreatedBy, copy.ApprovedBy, copy.ReleaseStatus });
            Assert.Equal(new[] { "Housing", "Register" }, new[] { copy.Parts[0].Name, copy.Parts[1].Name });
            Assert.NotSame(housing, copy.Parts[0]);
            Assert.Equal("H1", copy.Parts[0].DefaultCode);
            Assert.Same(copy, copy.Parts[1].Workflow);
            var copyStep = Assert.Single(copy.Worksteps);
            Assert.NotSame(step, copyStep);
            Assert.Same(copy, copyStep.Workflow);
            Assert.Equal(new object[] { "Assembly", "a", 2, true }, new object[] { copyStep.Name, copyStep.Description, copyStep.CheckPartNr, copyStep.AllowRepairs });
            Assert.Same(copy.Parts[0], Assert.Single(copyStep.Parts));
            Assert.Same(copyStep, copy.Parts[0].Workstep);
            // Register never had a workstep, so its copy has none, while the copied step's
            // reference part is the copied Register.
            Assert.Null(copy.Parts[1].Workstep);
            Assert.Same(copy.Parts[1], copyStep.ReferencePart);
            Assert.Same(step, housing.Workstep);
            Assert.Equal("ann", ori.Clone("Line 3").CreatedBy);
        }

        [Fact]
        public void ProcessIsFoundByExactNameAndShownUnsaved()
        {
            var a = new Process("A");
            var b = new Process("B");
            var b2 = new Process("B");
            var list = new[] { a, b, b2 };

            // The match is exact and case-sensitive, and of the two processes named B the first in
            // the list is returned.
            Assert.Same(b, Process.GetProcessFromName(list, "B"));
            Assert.Null(Process.GetProcessFromName(list, "b"));
            // An unsaved process shows its name with the unsaved marker, while one with a null
            // name shows an empty string.
            Assert.Equal("A (" + Strings.unsaved + ")", a.ToString());
            Assert.Equal("", new Process(null).ToString());
        }
    }
}
