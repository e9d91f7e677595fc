/*
 * Hooks OnPlay into a UIPlayTween's onPlay list. When the tween plays, the listed objects are set
 * active or inactive, the listed components are enabled or disabled, and the listed particle
 * systems have looping switched on or off, all to match _active.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// パーティクルをActiveをfalseところでループを止める
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class GamePlayTweenOnPlaySetActive : MonoBehaviour
{
    [SerializeField]
    private UIPlayTween _playTween;

    [SerializeField]
    private GameObject[] _objects;

    [SerializeField]
    private MonoBehaviour[] _components;

    [SerializeField]
    private bool _active = true;

    [SerializeField]
    private ParticleSystem[] _particleLoops;

    private void Start()
    {
        if (_playTween == null)
            _playTween = GetComponent<UIPlayTween>();
        if (_playTween == null)
            return;

       // Start also runs in edit mode, so the Contains check stops a second matching delegate from
       // being added when one is already registered.
       bool isExists = _playTween.onPlay.Contains(new EventDelegate(OnPlay));
        if(!isExists)
        _playTween.onPlay.Add(new EventDelegate(OnPlay));
    }

    public void OnPlay()
    {
        foreach (GameObject obj in _objects)
        {
            if (obj == null) continue;

            obj.SetActive(_active);
        }
        foreach (MonoBehaviour component in _components)
        {
            if (component == null) continue;

            component.enabled = _active;
        }

        foreach (ParticleSystem particle in _particleLoops)
        {
            if (particle == null)
            {
                continue;
            }

            ParticleSystem.MainModule main = particle.main;
            // With _active false, looping is turned off, so running particles finish their current
            // cycle instead of repeating.
            main.loop = _active;
        }

    }
}
