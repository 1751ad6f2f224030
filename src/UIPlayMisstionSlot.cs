/*
 * Shows a stage slot's animated model inside the UI and moves it through a state machine run by
 * Update. Open clones the slot's animation object under attachParent on the UI layer and starts
 * its default clip. While IDLE, the model's Y angle follows m_rotvalue, whose target a button
 * click switches between 135 and 225 degrees. Once the slot reports isFinded, the model plays its
 * run clip, walks to closeMovePos and is removed by Close. START_MOVE, set through the public
 * field, walks the model back to startPos and then returns to IDLE.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayMisstionSlot : MonoBehaviour
{
    public enum eSTATE
    {
        START_MOVE,
        IDLE,
        MOVE,
        CLOSE,
    };

    public Button btnClick;
    public GameObject attachParent;

    public GameObject model;
    public Animation model_ani;

    public StageSlot mapwavedata = null;
    public eSTATE m_state = eSTATE.IDLE;
    public GameObject imgFind = null;

    /// <summary>
    /// Holds the model's Y angle in degrees while IDLE; Open and InitModelRot start it at 135
    /// heading for 225.
    /// </summary>
    TargetValue m_rotvalue = new TargetValue();

    public Vector3 startPos = Vector3.zero;
    public Vector3 closeMovePos = Vector3.zero;

    [SerializeField]
    protected AnimationState m_animState;

    /// <summary>
    /// Ignores clicks while the angle is still moving; otherwise reverses direction, so a target of
    /// 135 becomes 225 and any other target becomes 135.
    /// </summary>
    void OnClick_Action()
    {
        if (m_rotvalue.isMoveing == true)
            return;

        if (m_rotvalue.getTarget == 135.0f)
        {
            m_rotvalue.SetTarget(225.0f);
        }
        else
        {
            m_rotvalue.SetTarget(135.0f);
        }
    }

    public void Close()
    {
        if (null != model)
        {
            Destroy(model);
        }
        model_ani = null;

        if (null != imgFind)
            imgFind.SetActive(false);
    }

    /// <summary>
    /// Any earlier model is destroyed first, so a slot holds one model at a time. If cloning yields
    /// null or no Animation is found, Open returns before the clip plays and before the rotation is
    /// reset.
    /// </summary>
    public void Open(StageSlot _slot)
    {
        m_state = eSTATE.IDLE;
        mapwavedata = _slot;

        if (null != model)
        {
            Destroy(model);
        }
        model = (GameObject)Instantiate(_slot.ani.gameObject, attachParent.transform);
        if (null == model)
        {
            return;
        }

        ResUtil.SetChildLayer(model.transform, "UI");

        // 135 degrees matches the starting value InitModelRot gives m_rotvalue, so the first idle
        // frame does not snap the model.
        model.transform.localRotation = Quaternion.AngleAxis(135.0f, Vector3.up);
        model.transform.position = Vector3.zero;
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = new Vector3(50.0f, 50.0f, 50.0f);

        model_ani = model.GetComponentInChildren<Animation>();
        if (null == model_ani)
        {
            Debug.LogError("UIPlayMisstionSlot::Open()[ null == Animation ]");
            return;
        }

        model_ani.Play();

        if (null != imgFind)
            imgFind.SetActive(false);

        InitModelRot();
    }

    public void InitModelRot()
    {
        m_rotvalue.SetValue(135.0f);
        m_rotvalue.SetTarget(225.0f);
        m_rotvalue.SetSpeed(70.0f);
    }

    void Awake()
    {
        if (null == attachParent)
            attachParent = gameObject;
        if (null != btnClick)
        {
            btnClick.onClick.AddListener(OnClick_Action);
        }
    }

    /// <summary>
    /// Cross-fades only when the clip exists; otherwise it logs and leaves the current animation
    /// running.
    /// </summary>
    public void RunAniPlay()
    {
        if (null == model_ani)
            return;

        if (null != model_ani.GetClip("run01_01"))
        {
            model_ani.CrossFade("run01_01");
        }
        else
            Debug.LogError("no have run01_01");
    }

    // Update is called once per frame
    void Update()
    {
        if (null == mapwavedata)
            return;

        if (m_state == eSTATE.START_MOVE)
        {
            Vector3 v = startPos - model_ani.transform.position;
            v.y = 0.0f;

            // Step length is 2 units per second; at 60 frames per second that is about 0.033 units
            // per frame.
            float dis = 2.0f * Time.deltaTime;
            model_ani.transform.rotation = Mover.GetRotateY(model_ani.transform.rotation, v.normalized, 10.0f);

            // Here and in MOVE, once the remaining distance is no more than one step, the whole
            // offset is added so the model lands exactly on the target instead of overshooting.
            if (dis < v.magnitude)
            {
                Vector3 vv = v.normalized * dis;
                model_ani.transform.position = model_ani.transform.position + vv;
            }
            else
            {
                model_ani.transform.position = model_ani.transform.position + v;

                m_state = eSTATE.IDLE;
                InitModelRot();
                model_ani.CrossFade(model_ani.clip.name);
            }
        }
        else if (m_state == eSTATE.IDLE)
        {
            // A found slot switches to the run clip once and hands over to MOVE; until then only
            // the Y angle changes.
            if (mapwavedata.isFinded)
            {
                RunAniPlay();
                m_state = eSTATE.MOVE;
            }
            else
            {
                m_rotvalue.Update();
                model.transform.localRotation = Quaternion.AngleAxis(m_rotvalue.getValue, Vector3.up);
            }
        }
        else if (m_state == eSTATE.MOVE)
        {
            if (null == model_ani)
                return;

            // Unlike START_MOVE, the vertical offset is kept, so this walk may also change height.
            Vector3 v = closeMovePos - model_ani.transform.position;
            float dis = 2.0f * Time.deltaTime;
            model_ani.transform.rotation = Mover.GetRotateY(model_ani.transform.rotation, v.normalized, 10.0f);

            if (dis < v.magnitude)
            {
                Vector3 vv = v.normalized * dis;
                model_ani.transform.position = model_ani.transform.position + vv;
            }
            else
            {
                model_ani.transform.position = model_ani.transform.position + v;
                m_state = eSTATE.CLOSE;
            }
        }
        else if (m_state == eSTATE.CLOSE)
        {
            // The state stays CLOSE, so Close runs on every later frame until Open sets IDLE
            // again.
            Close();
        }
    }
}
