/*
 * Gathers game helpers: DOTween slide, scale, resize and fade animations for transforms and tk2d
 * sprites, arrow sprite setup per touch type, weighted and uniform random picks, local position
 * setters, a real-time wait coroutine, localized ability text and a blocking connectivity check.
 * The static class keeps one scratch Vector3 that several helpers overwrite before each use.
 * ProbValues pairs a weight with the index that RandomIndexWithPercentage returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DG.Tweening;
using UnityEngine;

public class ProbValues {
    public float prob;
    public int index;

    public ProbValues(float pprob, int iindex) {
        prob = pprob;
        index = iindex;
    }
}

public static class Utils {
    private static Vector3 _vec3;

    public static void UpdateSkins() {
    }

    public static class CoroutineUtil {
        /// <summary>
        /// Measures real time, not scaled game time, so it still ends while Time.timeScale is 0; it
        /// yields once per frame and finishes on the first frame at or past the deadline.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float time) {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time) {
                yield return null;
            }
        }
    }

    /// <summary>
    /// When showing, the object is activated before the tween so the slide is visible; when hiding,
    /// it is deactivated only after the tween completes.
    /// </summary>
    public static void SlideX(Transform tf, float duration, float endX, bool toogleActiveVal) {
        if (toogleActiveVal) {
            tf.gameObject.SetActive(true);
            tf.DOLocalMoveX(endX, duration, false).SetEase(Ease.InCirc);
        } else {
            tf.DOLocalMoveX(endX, duration, false).SetEase(Ease.InCirc).OnComplete(() => {
                ToggleEnabled(tf, toogleActiveVal);
            });
        }
    }

    private static void ToggleEnabled(Transform target, bool value) {
        target.gameObject.SetActive(value);
    }

    /// <summary>
    /// Jumps x and y scale to scaleStart at once, then tweens to scaleEnd; z is kept at 1.
    /// </summary>
    public static void ScaleAnim(Transform tf, float time, float scaleStart, float scaleEnd) {
        tf.localScale = new Vector3(scaleStart, scaleStart, 1f);
        _vec3 = new Vector3(scaleEnd, scaleEnd, 1f);
        tf.DOScale(_vec3, time).SetEase(Ease.InCirc);
    }

    /// <summary>
    /// This setter is an extension method, while the y and z setters take the transform as a plain
    /// argument.
    /// </summary>
    public static void SetLocalX(this Transform transform, float val) {
        _vec3 = transform.localPosition;
        _vec3.x = val;
        transform.localPosition = _vec3;
    }

    public static void SetLocalY(Transform transform, float val) {
        _vec3 = transform.localPosition;
        _vec3.y = val;
        transform.localPosition = _vec3;
    }

    public static void SetLocalZ(Transform transform, float val) {
        _vec3 = transform.localPosition;
        _vec3.z = val;
        transform.localPosition = _vec3;
    }

    /// <summary>
    /// Maps a score to 0, 1 or 2: 100 and above gives 2, 75 up to 100 gives 1, and below 75 gives
    /// 0, so 80 yields 1.
    /// </summary>
    public static int PointsToBobbleFormat(float val) {
        int res = 0;
        if (val >= 100f) {
            res = 2;
        } else if (val >= 75f) {
            res = 1;
        }

        return res;
    }

    public static List<eTouchType> GetRandomSequenceList(int size) {
        List<eTouchType> res = new List<eTouchType>();
        for (int i = 0; i < size; i++) {
            // The int overload of Range excludes its upper bound, so each entry is a value from 1
            // to 4 cast to eTouchType.
            res.Add((eTouchType)(UnityEngine.Random.Range(1, 5)));
        }

        return res;
    }

    /// <summary>
    /// Uses the same sprites as SetArrowSprite but swaps each swipe's rotation for its opposite,
    /// e.g. left gets -90 instead of 90. Clicks change only the sprite and leave the rotation as it
    /// was.
    /// </summary>
    public static void SetArrowSpriteInversed(tk2dSprite target, Transform tf, eTouchType type) {
        switch (type) {
                case eTouchType.USER_CLICK:
                    target.SetSprite(Const.SPRITE_CLICK);
                    break;

                case eTouchType.USER_SWIPE_LEFT:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, -90f);
                    break;

                case eTouchType.USER_SWIPE_RIGHT:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 90f);

                    break;

                case eTouchType.USER_SWIPE_UP:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 180f);

                    break;

                case eTouchType.USER_SWIPE_DOWN:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 0f);

                    break;

                default:
                    break;
            }
    }

    public static Tween AnimateDimensions(tk2dTiledSprite tiledSprite, Vector2 toDimension, float time) {
        return DOTween.To(() => tiledSprite.dimensions, (x) => tiledSprite.dimensions = x, toDimension, time);
    }

    /// <summary>
    /// The end color is the current color with alpha set to finalAlphaVal, so only alpha moves.
    /// forceFromZero first sets alpha to 0, so the fade starts from invisible instead of from the
    /// present alpha.
    /// </summary>
    public static Tween FadeInSprite(this tk2dBaseSprite sprite, float duration, float delay = 0f, bool forceFromZero = false,
                                  float finalAlphaVal = 1f, Ease ease = Ease.InOutExpo) {
        if (forceFromZero) {
            Color b = sprite.color;
            b.a = 0f;
            sprite.color = b;
        }

        Color c = sprite.color;
        c.a = finalAlphaVal;

        return DOTween.To(() => sprite.color, (x) => sprite.color = x, c, duration).SetDelay(delay).SetEase(ease);
    }

    /// <summary>
    /// Fades to alpha 0 with a fixed InOutExpo ease, like FadeInSprite in reverse; forceFromOne
    /// first makes the sprite fully opaque.
    /// </summary>
    public static Tween FadeOutSprite(this tk2dBaseSprite sprite, float duration, float delay = 0f,
                                   bool forceFromOne = false) {
        if (forceFromOne) {
            Color c = sprite.color;
            c.a = 1f;
            sprite.color = c;
        }

        Color d = sprite.color;
        d.a = 0f;

        return DOTween.To(() => sprite.color, (x) => sprite.color = x, d, duration).SetDelay(delay).SetEase(Ease.InOutExpo);
    }

    /// <summary>
    /// Clicks get the click sprite. Swipes get the up arrow rotated about z: up 0, down 180, left
    /// 90 and right -90 degrees, with positive angles turning counterclockwise. Other values change
    /// nothing.
    /// </summary>
    public static void SetArrowSprite(tk2dSprite target, Transform tf, eTouchType type) {
        switch (type) {
                case eTouchType.USER_CLICK:
                    target.SetSprite(Const.SPRITE_CLICK);
                    break;

                case eTouchType.USER_SWIPE_LEFT:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 90f);
                    break;

                case eTouchType.USER_SWIPE_RIGHT:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, -90f);

                    break;

                case eTouchType.USER_SWIPE_UP:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 0f);

                    break;

                case eTouchType.USER_SWIPE_DOWN:
                    target.SetSprite(Const.SPRITE_ARROW_UP);
                    tf.localRotation = Quaternion.Euler(0f, 0f, 180f);

                    break;

                default:
                    break;
            }
    }

    /// <summary>
    /// Writes to the console only in development builds.
    /// </summary>
    public static void Log(string message) {
        if (Debug.isDebugBuild) {
            Debug.Log(message);
        }
    }

    public static Vector2 Vector3To2(Vector3 vec3) {
        return new Vector2(vec3.x, vec3.y);
    }

    public static Vector3 Vector2To3(Vector2 vec2, float z = 0f) {
        return new Vector3(vec2.x, vec2.y, z);
    }

    public static float RandomNumber(float min, float max) {
        return UnityEngine.Random.Range(min, max);
    }

    public static T GetRandomEnum<T>() {
        Array arr = Enum.GetValues(typeof(T));
        // The int Range excludes arr.Length, so every entry returned by GetValues has an equal
        // chance.
        T res = (T)arr.GetValue(UnityEngine.Random.Range(0, arr.Length));
        return res;
    }

    /// <summary>
    /// Adds up a running sum of weights until it exceeds a random draw in [0, 1]. For weights 0.2
    /// (index 7), 0.5 (index 3) and 0.3 (index 9) and a draw of 0.6, the sum goes 0.2 then 0.7, so
    /// 3 is returned.
    /// </summary>
    public static int RandomIndexWithPercentage(ProbValues[] percentages) {
        if (percentages == null || percentages.Length == 0)
            throw new ArgumentException("percentages cannot be null or empty", "percentages");

        if (percentages.Any(n => n.prob < 0f))
            throw new ArgumentException("percentages should be non-negative");

        var rnd = UnityEngine.Random.Range(0f, 1f);

        float tmp = 0f;
        for (var i = 0; i < percentages.Length; i++) {
            tmp += percentages[i].prob;
            // The last entry is returned whatever the sum, which covers a draw of exactly 1 or
            // weights that add up to less than the draw.
            if (tmp > rnd || i == percentages.Length - 1) {
                return percentages[i].index;
            }
        }

        throw new Exception("Unexpected");
    }

    public static int RandomIndexWithPercentage(List<ProbValues> percentages) {
        if (percentages == null || percentages.Count == 0)
            throw new ArgumentException("percentages cannot be null or empty", "percentages");

        if (percentages.Any(n => n.prob < 0f))
            throw new ArgumentException("percentages should be non-negative");

        var rnd = UnityEngine.Random.Range(0f, 1f);

        float tmp = 0f;
        for (var i = 0; i < percentages.Count; i++) {
            tmp += percentages[i].prob;
            if (tmp > rnd || i == percentages.Count - 1) {
                return percentages[i].index;
            }
        }

        throw new Exception("Unexpected :" + rnd);
    }

    /// <summary>
    /// Children are collected first so the hierarchy is not changed while it is being enumerated;
    /// Destroy takes effect at the end of the frame, so the parent still lists them until then.
    /// </summary>
    public static void RemoveAllChildren(Transform parent) {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in parent) children.Add(child.gameObject);
        children.ForEach(child => UnityEngine.Object.Destroy(child));
    }

    /// <summary>
    /// Each listed ability maps to its own localization key, and any other value gets the default
    /// description.
    /// </summary>
    public static string GetAbilityDescription(eSkinAbility ab) {
        if (ab == eSkinAbility.WIDE_ATTACK_RANGE) {
            return tk2dLocalization.Localize("ab_desc_wide_attack");
        }

        if (ab == eSkinAbility.SUPER_DASH) {
            return tk2dLocalization.Localize("ab_desc_super_dash");
        }


        if (ab == eSkinAbility.LIFE_2X) {
            return tk2dLocalization.Localize("ab_desc_life_2x");
        }


        if (ab == eSkinAbility.EASY_BOSSES) {
            return tk2dLocalization.Localize("ab_desc_easy_bosses");
        }
        if (ab == eSkinAbility.SLOWMO_RED) {
            return tk2dLocalization.Localize("ab_desc_slowmo_red");
        }

        if (ab == eSkinAbility.SLOWMO_ROTATE) {
            return tk2dLocalization.Localize("ab_desc_slowmo_rotate");
        }
        if (ab == eSkinAbility.DOUBLE_KILL) {
            return tk2dLocalization.Localize("ab_desc_double_kill");
        }
        if (ab == eSkinAbility.TRIPLE_KILL) {
            return tk2dLocalization.Localize("ab_desc_triple_kill");
        }

        if (ab == eSkinAbility.POWER_PUSH) {
            return tk2dLocalization.Localize("ab_desc_power_push");
        }

        if (ab == eSkinAbility.DASH_EXTRA_POINTS) {
            return tk2dLocalization.Localize("ab_desc_dash_extra_points");
        }

        if (ab == eSkinAbility.FASTER_POWER_MODE) {
            return tk2dLocalization.Localize("ab_desc_faster_power_mode");
        }

        return tk2dLocalization.Localize("ab_desc_default");
    }

    /// <summary>
    /// Opens a read stream on a fixed web address synchronously, which blocks the caller until the
    /// request answers or fails. A WebException is logged and gives false, while other exceptions
    /// pass to the caller. The finally block disposes the client and the stream on every path.
    /// </summary>
    public static bool CheckForInternetConnection {
        get {
            WebClient wc = null;
            Stream stream = null;
            try {
                wc = new System.Net.WebClient();
                stream = wc.OpenRead("http://www.google.com");

                return true;
            } catch (WebException e) {
                Log("INTERNET ERROR: " + e);
                return false;
            } finally {
                if (wc != null) {
                    wc.Dispose();
                }

                if (stream != null) {
                    stream.Dispose();
                }
            }
        }
    }
}
