/*
 * Makes this object's direct children into keys that each sound once as the player passes over
 * them. The first Update after each enable collects the children and sorts them by world x.
 */
using System.Collections.Generic;
using UnityEngine;

public class Piano : MonoBehaviour {
    private class PianoKey {
        public Transform trans;
        public bool playSound;

        public PianoKey(Transform trans) {
            this.trans = trans;
            this.playSound = true;
        }
	}

    bool seedList = true;
    int currentIndex = 0;
    List<PianoKey> keys = new List<PianoKey>();

    void OnEnable() {
        seedList = true;
        currentIndex = 0;
        keys.Clear();
    }

    void Update() {
        if (seedList) {
            foreach (Transform t in transform) {
                keys.Add(new PianoKey(t));
            }
            keys.Sort((PianoKey t1, PianoKey t2) => t1.trans.position.x.CompareTo(t2.trans.position.x));
            seedList = false;
        }
    }

    /// <summary>
    /// Each key needs a TweenPosition component. The press lowers the key 0.05 units over 0.15
    /// seconds, starting from wherever it sits now.
    /// </summary>
    void TweenKey(Transform trans) {
        TweenPosition tween = trans.GetComponent<TweenPosition>();
        tween.from = trans.localPosition;
        tween.to = tween.from + Vector3.down * 0.05f;
        tween.duration = 0.15f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public void Hit(Collider2D col) {
        if (col.CompareTag("Player")) {
            Transform trans = col.transform;
            int i = keys.Count - 1;
            // The scan runs right to left, so the rightmost unplayed key at or left of the player
            // wins. Example: with keys at x 0, 1, 2 and 3, hits at player x 0.5 and then 2.5 sound
            // keys 0 and 2. currentIndex then sits at 2, so key 1 never sounds.
            while (i >= currentIndex) {
                if (keys[i].playSound) {
                    if (trans.position.x >= keys[i].trans.position.x) {
                        GameController.Instance.AudioController.PlayPianoSound(SoundClip.PianoKey);
                        keys[i].playSound = false;
                        currentIndex = i;
                        TweenKey(keys[i].trans);
                        break;
                    }
                }
                i--;
            }
        }
    }
}
