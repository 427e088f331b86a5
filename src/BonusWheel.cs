/*
 * Spins the bonus wheel to a prize sector, then celebrates and fills the result dialog. The dialog
 * opens at zero scale when the spin begins and is shown only after the celebration. RotateBack
 * returns the wheel to its start and fades out the highlight.
 */
using UnityEngine;
using System.Collections;

public class BonusWheel : MonoBehaviour {

    private float stop_angle;
    private WheelPrize prize;

    private WheelResultDialog resultDialog;

    public MeshParticleEmitter emitter;
    public Sprite hightLightSprite;

    private GameObject hightLightObject;

    void Start()
    {
    }

    public void Rotate(WheelPrize prize)
    {
        this.prize = prize;
        resultDialog = DialogManager.ShowDialog(EDialogType.WheelResultDialog, null) as WheelResultDialog;
		resultDialog.scaleObject.transform.localScale = Vector3.zero;
        // There are six sectors of 60 degrees, so prize id 3 stops at 120.
        stop_angle = (prize.id - 1) * 60; 
        RotateWheel();
    }

    public void RotateBack()
    {
        stop_angle = 0;

        if (hightLightObject != null)
        {
            TweenAlpha.Begin(hightLightObject, 0.3f, 0f);
            Destroy(hightLightObject, 0.4f);
        }

        RotateWheel(false);
    }

    private void RotateWheel(bool withFinish = true)
    {
        // Adds six full turns before the stop angle, plus a random offset from -15 to 14 on a
        // prize spin; id 3 targets 2280 plus that offset.
        float val = (stop_angle + 6 * 360) + (withFinish ? UnityEngine.Random.Range(-15, 15) : 0);

        // A value tween from the current z angle, applied by OnRotate, takes 3 seconds for a prize
        // spin and 2 seconds for the way back.
        TweenValue tw = TweenValue.Begin(gameObject, withFinish ? 3 : 2, transform.localEulerAngles.z, val);
        tw.method = UITweener.Method.EaseOut;
        tw.OnValueChange = OnRotate;

        if (withFinish)
        {
            tw.onFinishAction = OnFinish;
        }
        else
        {
            // Clears any finish callback kept from a prize spin, so the return spin does not rerun
            // OnFinish.
            tw.onFinishAction = null;
        }
    }

    private void OnRotate(float val)
    {
        transform.localEulerAngles = new Vector3(0, 0, val);
    }
    
    private void OnFinish()
    {
        StartCoroutine(WaitAndShowDialog());
    }

    private IEnumerator WaitAndShowDialog()
    {
        emitter.Emit(200);
        CreateHightLightSprite();
        TweenAlpha ta = TweenAlpha.Begin(hightLightObject, 0.5f, 1);
        ta.from = 0;
        ta.method = UITweener.Method.EaseOut;
        // The highlight keeps pulsing in and out every half second until RotateBack removes it.
        ta.style = UITweener.Style.PingPong;

        yield return new WaitForSeconds(2f);

        resultDialog.InitContent(prize);
        resultDialog.CastomShowDialog();
        
        yield return new WaitForSeconds(0.6f);
    }

    private void CreateHightLightSprite()
    {
        hightLightObject = NGUITools.AddChild(gameObject);
        UI2DSprite s = hightLightObject.AddComponent<UI2DSprite>();
        s.sprite2D = hightLightSprite;
        s.pivot = UIWidget.Pivot.Bottom;
        s.transform.localPosition = Vector3.zero;
        s.MakePixelPerfect();
        s.depth = 2;

        float angle = 0;
        // Fixed highlight rotation per prize id; ids outside 1 to 6 leave it at 0.
        switch (prize.id)
        {
            case 1:
                angle = 1.11f;
                break;
            case 2:
                angle = -58.6f;
                break;
            case 3:
                angle = -118.8f;
                break;
            case 4:
                angle = -178.7f;
                break;
            case 5:
                angle = 121.6f;
                break;
            case 6:
                angle = 61.5f;
                break;
        }

        s.transform.localEulerAngles = new Vector3(0, 0, angle);
    }
}
