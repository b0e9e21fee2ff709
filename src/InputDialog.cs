/*
 * An IMGUI text-field dialog whose screen rectangles track two world-space positioner objects.
 * ShowDialog and HideDialog slide the object in and out with HOTween, and ShowStep recomputes the
 * GUI rects on every tween update. HideComplete deactivates the object at the end. OnGUI draws the
 * field and label, clears the default placeholder on first focus or click, and restores it when
 * the field is empty and unfocused. OK and Cancel swap an empty entry for defaultValue before
 * calling onOK or onCancel, which must be assigned.
 */
using UnityEngine;
using Holoville.HOTween;

public class InputDialog : MonoBehaviour {
  public delegate void InputDialogCallback(object sender);

  public GameObject textFieldPositioner;
  public GameObject labelPositioner;
  public Rect convertedRectTF;
  public Rect convertedRectLBL;
  public string currentValue = "";
  public string label = "";
  public string defaultValue = "";

  public GUIStyle textFieldStyle;
  public GUIStyle labelStyle;

  public GameObject okButton;
  public GameObject cancelButton;

  public InputDialogCallback onOK;
  public InputDialogCallback onCancel;
  
  /// <summary>
  /// True once the placeholder has been cleared for the current focus; reset when the field loses
  /// focus, so the clear happens only once per focus.
  /// </summary>
  public bool focusLock;

  /// <summary>
  /// Font size as a fraction of the text field's pixel width, e.g. a 400 px field with 0.1 gives
  /// size 40.
  /// </summary>
  public float fontPercentage = 1;
  
  /// <summary>
  /// Set while a show or hide tween runs; both completion handlers clear it.
  /// </summary>
  public bool isShowing;

  public Camera camera;

  void ShowComplete() {
    isShowing = false;
  }

  void HideComplete() {
    isShowing = false;
    gameObject.SetActive(false);
  }

  void ShowStep() {
    // Recomputed every tween frame because the positioners move with this transform.
    convertedRectTF = Manager.GUIRectWithObject(textFieldPositioner, camera);
    convertedRectLBL = Manager.GUIRectWithObject(labelPositioner, camera);
  }

  public void ShowDialog() {
    gameObject.SetActive(true);

    isShowing = true;
    Vector3 pos = transform.localPosition;
    pos.y = 0.5f;
    HOTween.To(transform, 1f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseInOutQuint).OnComplete(ShowComplete).OnUpdate(ShowStep));
  }

  public void HideDialog() {
    isShowing = true;
    Vector3 pos = transform.localPosition;
    pos.y = -8;
    HOTween.To(transform, 1f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseInOutQuint).OnComplete(HideComplete).OnUpdate(ShowStep));
  }

  void Start() {
    if (camera == null) {
      camera = Camera.main;
    }
    convertedRectTF = Manager.GUIRectWithObject(textFieldPositioner, camera);
    convertedRectLBL = Manager.GUIRectWithObject(labelPositioner, camera);
    // Styles are converted from dp to pixels once here, before OnGUI starts resizing their fonts.
    labelStyle = DisplayMetricsUtil.DpToPixel(labelStyle);
    textFieldStyle = DisplayMetricsUtil.DpToPixel(textFieldStyle);
  }

  void CancelClick() {
    if (currentValue == string.Empty) {
      currentValue = defaultValue;
    }
    onCancel(this);
  }

  void OKClick() {
    if (currentValue == string.Empty) {
      currentValue = defaultValue;
    }
    onOK(this);
  }

  void OnGUI() {
    labelStyle.fontSize = (int)(convertedRectTF.width * fontPercentage);
    textFieldStyle.fontSize = (int)(convertedRectTF.width * fontPercentage);
    GUI.skin.settings.cursorColor = Color.black;
    GUI.SetNextControlName("Text1");
    // The field accepts at most 20 characters.
    currentValue = GUI.TextField(convertedRectTF, currentValue, 20, textFieldStyle);
    // On repaint, clears the placeholder when the field gains focus, or restores defaultValue when
    // focus is elsewhere and the text is empty.
    if (Event.current.type == EventType.Repaint) {
      if (GUI.GetNameOfFocusedControl() == "Text1" && currentValue == defaultValue && !focusLock) {
        currentValue = "";
        focusLock = true;
      } else if (GUI.GetNameOfFocusedControl() != "Text1") {
        focusLock = false;
        if (currentValue == string.Empty) {
          currentValue = defaultValue;
        }
      }
    }
    // A mouse-down inside the field clears the placeholder at once, without waiting for the
    // repaint focus check.
    if (Event.current.type == EventType.MouseDown && convertedRectTF.Contains(Event.current.mousePosition) && currentValue == defaultValue && !focusLock) {
      currentValue = "";
      focusLock = true;
    }
    
    GUI.Label(convertedRectLBL, label, labelStyle);
  }
}
