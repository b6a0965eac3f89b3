/*
 * Extends Object2D with timer and render state fields; only the parameterless constructor sets
 * TimerState to "NotStarted".
 */
using Newtonsoft.Json;
using Sugar.Common;
using Sugar.WorldObjects.Camps;
using ProtoBuf;

namespace Sugar {
  public class ItemRuntime : WorldObjects.Items.Object2D {
    public ItemRuntime(string name) : base(name) {
    }

    public ItemRuntime() {
      TimerState = "NotStarted";
    }

    public string TimerState { get; set; }

    public long TimeRemaining { get; set; }

    public string RenderState { get; set; }
  }
}
