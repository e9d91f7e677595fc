/*
 * Parses an animation definition whose "json" field is itself a JSON string holding an "actions"
 * list and a "references" map, and keeps those raw entries until first use. AnimActions and
 * AnimReferences wrap the entries in AnimEvent objects on first access, cache the result and drop
 * the raw data. PreLoadAtlas walks the actions and gathers the effect atlases of "ExecuteEffect"
 * events. Each AnimEvent holds timing, placement and color values. Its start time adds the start
 * time of an optional reference event, so events can be chained.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterAnimationModel : BaseModel
{
    private int _id;
    private List<object> _actionList;
    private Dictionary<string, object> _referenceDic;
    private List<AnimEvent> _animEvents;
    private Dictionary<string, AnimEvent> _animReferences;

    public MasterAnimationModel(object jsonString)
    {
        SetData(jsonString);
    }

    public MasterAnimationModel()
    {
    }

    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        string dataString = json.GetString("json");
        // With an empty embedded string, both raw collections keep their previous values, which
        // are null on a fresh instance, and the accessors then yield empty collections.
        if (!CustomString.IsNullOrEmpty(dataString))
        {
            JsonObject dataJson = new JsonObject(dataString);
            _actionList = dataJson.GetList("actions");
            _referenceDic = dataJson.GetDictionary("references");
        }
    }

    public override int id { get { return _id; } }

    public List<AnimEvent> AnimActions
    {
        get
        {
            // Built once: a later SetData call does not rebuild this list, because the cache is no
            // longer null.
            if (_animEvents == null)
            {
                _animEvents = new List<AnimEvent>();
                if (!CustomList.IsEmpty(_actionList))
                {
                    foreach (var action in _actionList)
                    {
                        var animEvent = new AnimEvent(action);
                        _animEvents.Add(animEvent);
                    }
                }
                _actionList = null;
            }
            return _animEvents;
        }
    }

    public Dictionary<string, AnimEvent> AnimReferences
    {
        get
        {
            if (_animReferences == null)
            {
                _animReferences = new Dictionary<string, AnimEvent>();
                // _referenceDic is released only when it existed; the empty dictionary is cached
                // either way.
                if (_referenceDic != null)
                {
                    foreach (var pair in _referenceDic)
                    {
                        var animEvent = new AnimEvent(pair.Value);
                        _animReferences.Add(pair.Key, animEvent);
                    }
                    _referenceDic = null;
                }
            }
            return _animReferences;
        }
    }

    public void PreLoadAtlas(List<INGUIAtlas> atlasList = null)
    {
        var list = AnimActions;
        foreach (var animEvent in list)
        {
            if (animEvent == null) continue;
            if (animEvent.action == "ExecuteEffect")
            {
                // Atlas is read even when atlasList is null, so CreateUIAtlas still runs for each
                // "ExecuteEffect" event; the list only collects the results.
                var atlas = animEvent.Atlas;
                if ((atlasList != null) && (atlas != null))
                {
                    atlasList.Add(atlas);
                }

            }
        }
    }

    [System.Serializable]
    public class AnimEvent
    {
        private List<string> _referensList = new List<string>();

        private AnimEvent reference;

        private int _id;
        private string _action = string.Empty;
        private string _target = string.Empty;
        private float _startTime;
        private float _delayTime;
        private float _waitTime;
        private float _playTime;
        private float _value;
        private float _x;
        private float _y;
        private float _scale;
        private float _rot;
        private int _depth;
        private float _rotEnemy;

        private int _fps;
        private int _count;

        private Color _color = Color.white;
        // オブジェクト 例使用何番目か
        public int objectIndex = -1;



        public AnimEvent(object data)
        {
            SetData(new JsonObject(data));
        }

        /// <summary>
        /// The reference is assigned after parsing, and its startTime is added into this event's
        /// startTime.
        /// </summary>
        public AnimEvent(object data, AnimEvent reference)
        {
            SetData(new JsonObject(data));
            this.reference = reference;
        }

        public List<string> references { get { return _referensList; } }
        public int id { get { return _id; } }
        public int fps { get { return _fps; } }
        public int count { get { return _count; } }
        public string action { get { return _action; } }
        public string target { get { return _target; } }
        /// <summary>
        /// Sums along the reference chain: a reference starting at 0.5, with _startTime 0.1 and
        /// _delayTime 0.2 at objectIndex 2, gives 0.5 + 0.1 + 0.4 = 1.0.
        /// </summary>
        public float startTime { get { return _startTime + referenceStartTime + delayTime; } }
        /// <summary>
        /// A negative objectIndex uses _delayTime as is. Otherwise the delay is multiplied by the
        /// index and becomes 0 when the product is -1 or lower: 0.2 at index 3 gives 0.6, and -0.5
        /// at index 4 gives 0.
        /// </summary>
        float delayTime { get { return objectIndex < 0 ? _delayTime : (_delayTime * objectIndex) > -1f ? _delayTime * objectIndex : 0f; } }
        public float waitTime { get { return _waitTime; } }
        public float playTime { get { return _playTime; } }
        public float value { get { return _value; } }
        public float x { get { return _x; } }
        public float y { get { return _y; } }
        public float scale { get { return _scale; } }
        public float rot { get { return _rot; } }
        public int depth { get { return _depth; } }
        public float rotEnemy { get { return _rotEnemy; } }
        public Color color { get { return _color; } }
        /// <summary>
        /// These return null for a time of zero or less, so a coroutine yielding them resumes on
        /// the next frame instead of waiting.
        /// </summary>
        public WaitForSeconds startWait { get { return startTime > 0f ? new WaitForSeconds(startTime) : null; } }
        public WaitForSeconds wait { get { return waitTime > 0f ? new WaitForSeconds(waitTime) : null; } }
        public WaitForSecondsRealtime waitRealTime { get { return waitTime > 0f ? new WaitForSecondsRealtime(waitTime) : null; } }
        public WaitForSecondsRealtime startWaitRealTime { get { return startTime > 0f ? new WaitForSecondsRealtime(startTime) : null; } }


        float referenceStartTime { get { return reference != null ? reference.startTime : 0f; } }
        string effectKey { get { return string.Format("effect_{0}", id); } }
        /// <summary>
        /// Each read calls CreateUIAtlas with the key "effect_" followed by the id; nothing is
        /// cached here.
        /// </summary>
        public INGUIAtlas Atlas { get { return GameCore.instance.CreateUIAtlas(effectKey, false); } }

        void SetData(JsonObject json)
        {
            _referensList = json.GetListToString("references");
            _id = json.GetInt("id");

            int index = json.GetInt("index");

            _fps = json.GetInt("fps");
            _count = json.GetInt("count");

            _action = json.GetString("action");
            _target = json.GetString("target");
            _startTime = json.GetFloat("start_time");
            _delayTime = json.GetFloat("delay_time");
            _waitTime = json.GetFloat("wait_time");
            _playTime = json.GetFloat("play_time");
            _value = json.GetFloat("value");
            // A positive "index" replaces "value".
            if (index > 0)
            {
                _value = index;
            }
            _x = json.GetFloat("x");
            _y = json.GetFloat("y");
            _scale = json.GetFloat("scale", 3f);
            _rot = json.GetFloat("rot");
            // An is_back of 1 or more lowers depth by 1; otherwise 100 is added. Depth 5 becomes 4
            // when back and 105 when not.
            bool isBack = json.GetInt("is_back", 0) >= 1 ? true : false;
            _depth = json.GetInt("depth", 0);
            _depth += isBack ? -1 : 100;

            _rotEnemy = json.GetFloat("rot_enemy", -1f);
            _color = CastColor(json.GetString("color"));
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares _referensList with the original. Only
        /// reference is replaced, and the default null detaches the clone from any chain.
        /// </summary>
        public AnimEvent Clone(AnimEvent reference = null)
        {
            var ret = (AnimEvent)this.MemberwiseClone();
            ret.reference = reference;
            return ret;
        }

        Color CastColor(string data)
        {
            if (CustomString.IsNullOrEmpty(data))
            {
                return Color.white;
            }

            // Each part is a 0 to 255 value divided by 255, and missing trailing parts default to
            // 1, so "255,128,0" gives (1, about 0.502, 0, 1). float.Parse throws on a non-numeric
            // part, and SetData does not catch it.
            string[] list = data.Split(',');
            if (list == null) return Color.white;
            if (list.Length < 1) return Color.white;

            float r = list.Length > 0 ? float.Parse(list[0]) / 255.0f : (1f);
            float g = list.Length > 1 ? float.Parse(list[1]) / 255.0f : (1f);
            float b = list.Length > 2 ? float.Parse(list[2]) / 255.0f : (1f);
            float a = list.Length > 3 ? float.Parse(list[3]) / 255.0f : (1f);

            var color = new Color(r, g, b, a);
            return color;
        }
    }

}
