// Stand-in for the Spine runtime (spine-csharp, Esoteric Software): skeleton data read from a placeholder file in Spine's JSON shape.
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public class ExposedList<T> : List<T>
    {
        /// <summary>
        /// Items is a fresh copy here, so writes to it don't reach the list; in spine-csharp Items
        /// is the backing array itself and can be longer than Count.
        /// </summary>
        public T[] Items => ToArray();
    }

    public class BoneData
    {
        public string name; public BoneData parent; public float x, y;
    }

    public class Skin
    {
        public string name;
        public Skin(string name) { this.name = name; }
    }

    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string name;
        public float duration;
        internal List<Event> events = new List<Event>();
        public string Name => name;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class SkeletonData
    {
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<Skin> skins = new ExposedList<Skin>();
        public ExposedList<EventData> events = new ExposedList<EventData>();
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        public BoneData FindBone(string name) => bones.Find(b => b.name == name);
        public Skin FindSkin(string name) => skins.Find(s => s.name == name);
        public EventData FindEvent(string name) => events.Find(e => e.Name == name);
        public Animation FindAnimation(string name) => animations.Find(a => a.name == name);

        // {"bones":[{"name","parent","x","y"}], "skins":{name:{..}} or [{"name"}], "events":{name:{}},
        //  "animations":{name:{"events":[{"time","name"}], "bones":{..timelines with "time" keys..}, ...}}
        public static SkeletonData FromJson(string json)
        {
            // Only bone positions, skin and event names, animation event keys and durations are
            // read; timelines, slots and attachments are skipped, unlike the real SkeletonJson
            // reader.
            var d = new SkeletonData();
            var root = JsonDocument.Parse(json).RootElement;
            if (root.TryGetProperty("bones", out var bones))
                foreach (var b in bones.EnumerateArray())
                    d.bones.Add(new BoneData { name = Str(b, "name"), parent = d.FindBone(Str(b, "parent")), x = Num(b, "x"), y = Num(b, "y") });
            if (root.TryGetProperty("skins", out var skins))
            {
                if (skins.ValueKind == JsonValueKind.Array)
                    foreach (var s in skins.EnumerateArray()) d.skins.Add(new Skin(Str(s, "name")));
                else
                    foreach (var s in skins.EnumerateObject()) d.skins.Add(new Skin(s.Name));
            }
            if (root.TryGetProperty("events", out var events))
                foreach (var e in events.EnumerateObject()) d.events.Add(new EventData(e.Name));
            if (root.TryGetProperty("animations", out var anims))
                foreach (var a in anims.EnumerateObject())
                {
                    var anim = new Animation(a.Name, MaxTime(a.Value));
                    if (a.Value.TryGetProperty("events", out var keys))
                        foreach (var k in keys.EnumerateArray())
                        {
                            string n = Str(k, "name");
                            anim.events.Add(new Event(Num(k, "time"), d.FindEvent(n) ?? new EventData(n)));
                        }
                    d.animations.Add(anim);
                }
            return d;
        }

        static string Str(JsonElement e, string p) => e.TryGetProperty(p, out var v) ? v.GetString() : null;
        static float Num(JsonElement e, string p) => e.TryGetProperty(p, out var v) ? v.GetSingle() : 0;

        static float MaxTime(JsonElement e)
        {
            float m = 0;
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject())
                    m = System.Math.Max(m, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : MaxTime(p.Value));
            else if (e.ValueKind == JsonValueKind.Array)
                foreach (var i in e.EnumerateArray()) m = System.Math.Max(m, MaxTime(i));
            return m;
        }
    }
}
