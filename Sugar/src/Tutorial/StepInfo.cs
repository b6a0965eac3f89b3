using System.Collections.Generic;
using Sugar.Common;

namespace Sugar.Tutorial
{
    /// <summary>
    /// One tutorial step: the class that runs it, the step that follows it (NextStep) or that a
    /// broken-off run goes back to (RestoreToStep), its dialog, the first panel and button it
    /// waits on, its arrows and the camera zoom in CameraPanTo.Y.
    /// </summary>
    public class StepInfo
    {
        public TutorialModeEnum TutorialMode { get; set; }
        public string Step { get; set; }
        public string StepClass { get; set; }
        public string NextStep { get; set; }
        public string RestoreToStep { get; set; }
        public string DialogName { get; set; }
        public SimpleVector3 CameraPanTo { get; set; } = new SimpleVector3();
        public List<string> PanelNames { get; set; } = new List<string>();
        public List<string> ButtonNames { get; set; } = new List<string>();
        public List<ArrowInfo> ArrowInfos { get; set; } = new List<ArrowInfo>();
    }
}
