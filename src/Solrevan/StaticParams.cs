/*
 * Static toolkit for a 2D Unity game: mouse-click hit tests, coroutines that move, rotate, scale
 * and fade transforms, sprites and UI, sorting-layer edits, a scene change behind a full-screen
 * fade, and small string and random helpers. The IEnumerator methods only run when passed to a
 * MonoBehaviour's StartCoroutine. Each yields once per frame and ends when its own stop test
 * passes, so callers chain or cancel them by holding the coroutine. The difficulty and audio flags
 * are static, so their values are shared without any instance of the class.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Solrevan
{
    public enum GameHard
    {
        easy,
        hard
    }


    public class StaticParams : MonoBehaviour
    {
        public static GameHard currentGameHard = GameHard.hard;
        public static bool isSound = true;
        public static bool isMusic = true;
        public static float lastInterstitalShowTime;

        /// <summary>
        /// Returns true only on the frame the left button goes down, and only if a 2D collider
        /// under the pointer has exactly this GameObject name. The zero-direction raycast acts as a
        /// point test at the pointer's world position, which is found through Camera.main.
        /// </summary>
        public static bool InputMethod(string _nameForCompare)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if (hit.collider != null && hit.collider.name == _nameForCompare)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same point test, but returns the hit collider's transform. It returns null when
        /// the button was not pressed this frame or nothing lies under the pointer.
        /// </summary>
        public static Transform InputMethod()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if (hit.collider != null)
                {

                    return hit.collider.transform;


                }
            }
            return null;
        }

        /// <summary>
        /// Checks animator layer 0 only; states playing on other layers are never seen.
        /// </summary>
        public static bool CkeckIsThisAnimPlaying(Animator _animator, string _animationName)
        {
            return _animator.GetCurrentAnimatorStateInfo(0).IsName(_animationName);
        }

        /// <summary>
        /// Builds an overlay canvas holding an Image named AutoFade, raises its alpha frame by
        /// frame, then loads _scene. The argument-less AutoFade later finds this Image by that name
        /// to fade back out.
        /// </summary>
        public static IEnumerator AutoFade(string _scene, bool _isNeedAds)
        {
            GameObject go = new GameObject();
            go.transform.parent = CreateFadeCanvas().transform;
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>();

            go.name = "AutoFade";

            go.GetComponent<RectTransform>().position = Vector2.zero;
            // The image is sized far beyond the screen so that it covers the whole view.
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(10000, 10000);

            go.SetActive(true);


            Image sr = go.GetComponent<Image>();

            float cur_a = sr.color.a;


            do
            {
                // Alpha is counted on the 0–255 Color32 scale. Starting from the Image's default
                // alpha of 1, at 220 per second it reaches 255 in about 1.15 s. MoveTowards lands
                // exactly on 255, which lets the equality test below end the loop.
                cur_a = Mathf.MoveTowards(cur_a, 255, Time.deltaTime * 220);
                sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)cur_a);
                go.GetComponent<Image>().color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)cur_a);

                yield return new WaitForEndOfFrame();
            }
            while (cur_a != 255);
            // This runs only after alpha has hit 255, so the new scene is requested behind a fully
            // opaque overlay.
            Application.LoadLevel(_scene);

        }

        /// <summary>
        /// Sorting order 10000 on the UI sorting layer places this canvas in front of canvases with
        /// lower orders on that layer.
        /// </summary>
        static GameObject CreateFadeCanvas()
        {
            GameObject go = new GameObject();
            go.AddComponent<RectTransform>();
            go.AddComponent<Canvas>();
            go.GetComponent<Canvas>().sortingLayerName = "UI";
            go.GetComponent<Canvas>().sortingOrder = 10000;
            go.AddComponent<CanvasScaler>();
            go.AddComponent<GraphicRaycaster>();
            go.name = "CanvasFade";

            return go;
        }

        /// <summary>
        /// Fade-out counterpart that needs an object named AutoFade to exist, active or not, since
        /// Helpers.Find searches both. It snaps alpha to 255, lowers it at 220 per second (about
        /// 1.16 s), then deactivates the object so a later fade can find it again. If no such
        /// object exists, go is null and SetActive throws.
        /// </summary>
        public static IEnumerator AutoFade()
        {
            GameObject go = Helpers.Find("AutoFade");

            go.SetActive(true);


            Image sr = go.GetComponent<Image>();

            float cur_a = 255;


            sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)cur_a);


            do
            {
                cur_a = Mathf.MoveTowards(cur_a, 0, Time.deltaTime * 220);
                sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)cur_a);

                yield return new WaitForEndOfFrame();
            }
            while (cur_a != 0);
            go.SetActive(false);
        }

        /// <summary>
        /// Each frame covers Time.deltaTime*5 of the remaining gap, an easing that slows near the
        /// target; at 60 fps that is about 8% per frame. The loop ends once the gap is within 0.005
        /// units in x and y. Assigning the Vector2 result to position sets z to 0.
        /// </summary>
        public static IEnumerator MoveToCorrectPlace(Transform _from, Transform _to)
        {
            do
            {
                _from.position = Vector2.Lerp(_from.position, _to.position, Time.deltaTime * 5);

                yield return new WaitForEndOfFrame();
            } while (Vector2.Distance(_from.position, _to.position) > 0.005f);
        }

        /// <summary>
        /// Same easing, with _speed as the factor. Lerp clamps its fraction, so once
        /// deltaTime*_speed reaches 1 the transform jumps straight to the target.
        /// </summary>
        public static IEnumerator MoveToCorrectPlace(Transform _from, Transform _to, float _speed)
        {
            do
            {
                _from.position = Vector2.Lerp(_from.position, _to.position, Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (Vector2.Distance(_from.position, _to.position) > 0.005f);
        }

        /// <summary>
        /// The target is a fixed point, so later moves of other objects do not redirect this one.
        /// </summary>
        public static IEnumerator MoveToCorrectPlace(Transform _from, Vector3 _to, float _speed)
        {
            do
            {
                _from.position = Vector2.Lerp(_from.position, _to, Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (Vector2.Distance(_from.position, _to) > 0.005f);
        }

        /// <summary>
        /// Moves at a constant _speed units per second instead of easing. MoveTowards never
        /// overshoots, so the last step lands on the target and the 0.005 test ends the loop.
        /// </summary>
        public static IEnumerator MoveToCorrectPlaceTowards(Transform _from, Vector3 _to, float _speed)
        {
            do
            {
                _from.position = Vector2.MoveTowards(_from.position, _to, Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (Vector2.Distance(_from.position, _to) > 0.005f);
        }

        /// <summary>
        /// Eases the rotation toward _to's rotation by a deltaTime fraction of the remaining angle
        /// each frame. It reads _to every frame, so a turning target is followed. It ends when
        /// Unity's Quaternion equality reports the two rotations as equal.
        /// </summary>
        public static IEnumerator Rotate(Transform _from, Transform _to)
        {
            do
            {
                _from.rotation = Quaternion.Lerp(_from.rotation, _to.rotation, Time.deltaTime);

                yield return new WaitForEndOfFrame();
            } while (_from.rotation != _to.rotation);
        }

        /// <summary>
        /// Same as above, with _speed scaling the per-frame fraction.
        /// </summary>
        public static IEnumerator Rotate(Transform _from, Transform _to, float _speed)
        {
            do
            {
                _from.rotation = Quaternion.Lerp(_from.rotation, _to.rotation, Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (_from.rotation != _to.rotation);
        }

        public static IEnumerator Rotate(Transform _from, Quaternion _to, float _speed)
        {
            do
            {
                _from.rotation = Quaternion.Lerp(_from.rotation, _to, Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (_from.rotation != _to);
        }

        /// <summary>
        /// _to holds Euler angles in degrees and is converted to a Quaternion every frame, for both
        /// the step and the stop test.
        /// </summary>
        public static IEnumerator Rotate(Transform _from, Vector3 _to, float _speed)
        {
            do
            {
                _from.rotation = Quaternion.Lerp(_from.rotation, Quaternion.Euler(_to), Time.deltaTime * _speed);

                yield return new WaitForEndOfFrame();
            } while (_from.rotation != Quaternion.Euler(_to));
        }

        /// <summary>
        /// Has no stop test: it keeps easing toward _to's scale every frame until the coroutine is
        /// stopped or the object running it is disabled or destroyed.
        /// </summary>
        public static IEnumerator Scale(Transform _from, Transform _to)
        {
            while (true)
            {
                _from.localScale = Vector3.Lerp(_from.localScale, _to.localScale, Time.deltaTime);

                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Uses a fixed easing factor of 4. Only the x component is compared at the end, so y and z
        /// may still differ slightly when the loop stops.
        /// </summary>
        public static IEnumerator Scale(Transform _from, Vector3 _to)
        {
            do
            {
                _from.localScale = Vector3.Lerp(_from.localScale, _to, Time.deltaTime * 4);
                yield return new WaitForEndOfFrame();
            } while (!Mathf.Approximately(_from.localScale.x, _to.x));
        }

        public static IEnumerator Scale(Transform _from, Vector3 _to, float _speed)
        {
            do
            {
                _from.localScale = Vector3.Lerp(_from.localScale, _to, Time.deltaTime * _speed);
                yield return new WaitForEndOfFrame();
            } while (!Mathf.Approximately(_from.localScale.x, _to.x));
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so on a miss the lookup falls back to
        /// Helpers.Find, which also reaches inactive ones. The layer is then applied to every
        /// SpriteRenderer on the object and its children, inactive ones included.
        /// </summary>
        public static void SetLayer(string _ObjName, string _LayerName)
        {
            GameObject obj = GameObject.Find(_ObjName);
            if (!obj)
            {
                obj = Helpers.Find(_ObjName);
            }

            if (obj)
            {
                SpriteRenderer[] sr = obj.GetComponentsInChildren<SpriteRenderer>(true);

                foreach (SpriteRenderer sprite in sr)
                {
                    sprite.sortingLayerName = _LayerName;
                }
            }
        }

        /// <summary>
        /// This form skips the name lookup, and a null or destroyed transform is ignored.
        /// </summary>
        public static void SetLayer(Transform _Obj, string _LayerName)
        {
            if (_Obj)
            {
                SpriteRenderer[] sr = _Obj.GetComponentsInChildren<SpriteRenderer>(true);

                foreach (SpriteRenderer sprite in sr)
                {
                    sprite.sortingLayerName = _LayerName;
                }
            }
        }

        /// <summary>
        /// Adds _sortingorder to each renderer's existing order rather than setting it. Orders 3
        /// and 7 with an offset of 5 become 8 and 12, keeping their relative stacking. Calling it
        /// twice adds the offset twice.
        /// </summary>
        public static void SetOrderInLayer(string _ObjName, int _sortingorder)
        {
            GameObject obj = GameObject.Find(_ObjName);
            if (!obj)
            {
                obj = Helpers.Find(_ObjName);
            }

            if (obj)
            {
                SpriteRenderer[] sr = obj.GetComponentsInChildren<SpriteRenderer>(true);

                foreach (SpriteRenderer sprite in sr)
                {
                    sprite.sortingOrder = sprite.sortingOrder + _sortingorder;
                }
            }
        }

        public static void SetOrderInLayer(Transform _Obj, int _sortingorder)
        {
            if (_Obj)
            {
                SpriteRenderer[] sr = _Obj.GetComponentsInChildren<SpriteRenderer>(true);

                foreach (SpriteRenderer sprite in sr)
                {
                    sprite.sortingOrder = sprite.sortingOrder + _sortingorder;
                }
            }
        }

        /// <summary>
        /// Fades every Image and Text under _go, inactive ones included, toward the target alpha at
        /// _speed alpha units per second. They all share one alpha, read at the start from the
        /// first Image, so differing starting alphas jump to that value on the first frame. If
        /// there is no Image it ends at once, even when Texts exist.
        /// </summary>
        public static IEnumerator LerpColorUI(GameObject _go, float _colorTarget_a, float _speed)
        {
            Image[] spritesUI = _go.GetComponentsInChildren<Image>(true);
            Text[] texts = _go.GetComponentsInChildren<Text>(true);
            if (spritesUI.Length == 0)
            {
                Debug.Log("!!!!!!!!!!!!!!!! No Colors To Lerp");
                yield break;
            }

            float cur_a = spritesUI[0].color.a;

            do
            {
                cur_a = Mathf.MoveTowards(cur_a, _colorTarget_a, Time.deltaTime * _speed);
                foreach (Image sprUI in spritesUI)
                {
                    sprUI.color = new Color(sprUI.color.r, sprUI.color.g, sprUI.color.b, cur_a);
                }
                foreach (Text txt in texts)
                {
                    txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, cur_a);
                }
                yield return new WaitForEndOfFrame();
            } while (cur_a != _colorTarget_a);
        }

        /// <summary>
        /// Works like the overload above, except that an Image whose name is a key in _list_Exclude
        /// is only updated while the shared alpha is below that key's value. Example: with a cap of
        /// 0.5 and a fade from 0 to 1, the Image follows until alpha passes 0.5 and then keeps its
        /// last value below it. On a fade from 1 down to 0 it stays untouched until alpha drops
        /// under 0.5.
        /// </summary>
        public static IEnumerator LerpColorUI(GameObject _go, float _colorTarget_a, float _speed, Dictionary<string, float> _list_Exclude)
        {
            List<Image> list_Sprites = new List<Image>(_go.GetComponentsInChildren<Image>(true));
            Text[] texts = _go.GetComponentsInChildren<Text>(true);
            if (list_Sprites.Count == 0)
            {
                Debug.Log("!!!!!!!!!!!!!!!! No Colors To Lerp");
                yield break;
            }

            float cur_a = list_Sprites[0].color.a;

            do
            {
                cur_a = Mathf.MoveTowards(cur_a, _colorTarget_a, Time.deltaTime * _speed);
                foreach (Image sprUI in list_Sprites)
                {
                    if (_list_Exclude.ContainsKey(sprUI.name))
                    {
                        float param;
                        _list_Exclude.TryGetValue(sprUI.name, out param);

                        if(cur_a < param)
                        sprUI.color = new Color(sprUI.color.r, sprUI.color.g, sprUI.color.b, cur_a);
                    }
                    else
                    {
                        sprUI.color = new Color(sprUI.color.r, sprUI.color.g, sprUI.color.b, cur_a);
                    }

                }
                    

                // Texts are not checked against the exclusion table and always take the shared
                // alpha.
                foreach (Text txt in texts)
                {
                    txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, cur_a);
                }
                yield return new WaitForEndOfFrame();
            } while (cur_a != _colorTarget_a);
        }

        /// <summary>
        /// SpriteRenderer version with a fixed rate of one alpha unit per second, so a full fade
        /// from 1 to 0 takes one second. The starting alpha comes from the first renderer found.
        /// </summary>
        public static IEnumerator LerpColor(GameObject _go, float _colorTarget_a)
        {
            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);
            if (sprites.Length == 0)
            {
                yield break;
            }

            float cur_a = sprites[0].color.a;

            do
            {
                cur_a = Mathf.MoveTowards(cur_a, _colorTarget_a, Time.deltaTime);
                foreach (SpriteRenderer spr in sprites)
                {
                    spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, cur_a);
                }
                yield return new WaitForEndOfFrame();
            } while (cur_a != _colorTarget_a);
        }

        /// <summary>
        /// The target is an int, so it can only be a whole alpha value such as 0 or 1.
        /// </summary>
        public static IEnumerator LerpColor(GameObject _go, int _colorTarget_a, float _speed)
        {
            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);
            float cur_a = sprites[0].color.a;

            do
            {
                cur_a = Mathf.MoveTowards(cur_a, _colorTarget_a, Time.deltaTime * _speed);
                foreach (SpriteRenderer spr in sprites)
                {
                    spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, cur_a);
                }
                yield return new WaitForEndOfFrame();
            } while (cur_a != _colorTarget_a);
        }

        public static IEnumerator LerpColor(GameObject _go, float _colorTarget_a, float _speed)
        {
            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);

            if (sprites.Length == 0)
            {
                Debug.Log("!!!!!!!!!!!!!!!! No Colors To Lerp");
                yield break;
            }

            float cur_a = sprites[0].color.a;

            do
            {
                cur_a = Mathf.MoveTowards(cur_a, _colorTarget_a, Time.deltaTime * _speed);
                foreach (SpriteRenderer spr in sprites)
                {
                    spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, cur_a);
                }
                yield return new WaitForEndOfFrame();
            } while (cur_a != _colorTarget_a);
        }

        /// <summary>
        /// Eases each renderer's whole colour toward _col by deltaTime*_speed of the gap per frame.
        /// The loop ends once the first renderer's colour compares equal to _col; the other
        /// renderers are not checked.
        /// </summary>
        public static IEnumerator LerpColor(GameObject _go, Color _col, float _speed)
        {
            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);

            if (sprites.Length == 0)
            {
                Debug.Log("!!!!!!!!!!!!!!!! No Colors To Lerp");
                yield break;
            }

            Color cur_col = sprites[0].color;

            do
            {
                foreach (SpriteRenderer spr in sprites)
                {
                    spr.color = Color.Lerp(spr.color, _col, Time.deltaTime * _speed);

                }
                cur_col = sprites[0].color;
                yield return new WaitForEndOfFrame();
            } while (cur_col != _col);
        }

        /// <summary>
        /// Returns the numbers 0 to _max-1 in random order, sorted on random keys from a new
        /// System.Random. A _max of 0 gives an empty array, and a negative value makes
        /// Enumerable.Range throw.
        /// </summary>
        public static int[] GenerateRandomMas(int _max)
        {
            System.Random rnd = new System.Random();
            var randomNumbers =
                Enumerable.Range(0, _max).OrderBy(n => rnd.Next());

            return randomNumbers.ToArray();

        }

        /// <summary>
        /// Sets only alpha, keeping the RGB of each Image, SpriteRenderer and Text; inactive
        /// children are included.
        /// </summary>
        public static void SetColor(GameObject _go, float _colorTarget_a)
        {
            Image[] spritesUI = _go.GetComponentsInChildren<Image>(true);
            Text[] texts = _go.GetComponentsInChildren<Text>(true);

            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (Image sprUI in spritesUI)
            {
                sprUI.color = new Color(sprUI.color.r, sprUI.color.g, sprUI.color.b, _colorTarget_a);
            }
            foreach (SpriteRenderer spr in sprites)
            {
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, _colorTarget_a);
            }
            foreach (Text txt in texts)
            {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, _colorTarget_a);
            }
        }

        /// <summary>
        /// Replaces the whole colour, RGB and alpha alike, on every Image, Text and SpriteRenderer
        /// under _go.
        /// </summary>
        public static void SetColor(GameObject _go, Color _targetCol)
        {
            Image[] spritesUI = _go.GetComponentsInChildren<Image>(true);
            Text[] texts = _go.GetComponentsInChildren<Text>(true);

            SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (Image sprUI in spritesUI)
            {
                sprUI.color = _targetCol; 
            }
            foreach (Text txt in texts)
            {
                txt.color = _targetCol;
            }
            foreach (SpriteRenderer spr in sprites)
            {
                spr.color = _targetCol;
            }
        }

        /// <summary>
        /// Loads the prefab from a Resources folder on each call and spawns it at the screen
        /// centre, 10 world units in front of the main camera. ScreenToWorldPoint reads z as the
        /// distance from the camera.
        /// </summary>
        public static void PushEffectFireworks()
        {

            GameObject fireworks = Resources.Load<GameObject>("Effects/EffectsFireworks");

            Instantiate(fireworks, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 10)), Quaternion.identity);

        }

        public static void ShowAds()
        {
        }

        /// <summary>
        /// Reads the number in a name such as "Coin (3)": the text after the first "(" is "3)", the
        /// ")" is removed, and 3 is parsed. With no "(", IndexOf gives -1, so the whole name is
        /// parsed. Any text that does not parse yields 0.
        /// </summary>
        public static int GetNumberFromName(string itemName)
        {
            int number = 0;
            string numberStr = itemName.Substring(itemName.IndexOf("(") + 1);
            numberStr = numberStr.Replace(")", string.Empty);
            int.TryParse(numberStr, out number);
            return number;
        }

        /// <summary>
        /// Formats the current local time in the machine's culture format, turning colons, slashes
        /// and backslashes into underscores and each space into two, so the text can be used in a
        /// file name.
        /// </summary>
        public static string GetDateFormatted()
        {
            string date = System.DateTime.Now.ToString();
            return date.Replace(":", "_").Replace("\\", "_").Replace("/", "_").Replace(" ", "__");
        }

        /// <summary>
        /// Pulses the transform up by 20% and back at one scale unit per second, yielding each
        /// frame. An x of 1 grows to 1.2 in about 0.2 s, then returns to 1. Every step sets y and z
        /// equal to x, so a non-uniform scale becomes uniform.
        /// </summary>
        public static IEnumerator AnimScale(Transform _tr)
        {
            Vector3 defScale = _tr.localScale;

            float targ = _tr.localScale.x * 1.2f;


            do
            {
                float tempTarg = Mathf.MoveTowards(_tr.localScale.x, targ, Time.deltaTime);

                _tr.localScale = new Vector3(tempTarg, tempTarg, tempTarg);

                yield return null;
            }
            while (_tr.localScale.x != targ);

            do
            {
                float tempTarg = Mathf.MoveTowards(_tr.localScale.x, defScale.x, Time.deltaTime);

                _tr.localScale = new Vector3(tempTarg, tempTarg, tempTarg);

                yield return null;
            }
            while (_tr.localScale.x != defScale.x);
        }
    }
}
