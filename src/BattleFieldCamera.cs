/*
 * Drives the battle camera through its phases, running every coroutine on a helper component that
 * Init attaches to the main camera. Cruise flies a randomly chosen three-key Bezier path and then
 * tells BattleMgr that loading finished. AutoMove keeps the camera trailing the average blue army
 * position, and FocusAt and ReleaseFocus spring it to a close-up and back. Moves from LookAt,
 * moveto and automove go through the position setter, which forces x to 0, derives pitch from z
 * and raises OnBattleFieldCameraPositionChanged. mFactor mirrors all z offsets for the defender,
 * and mHeight sets mHerDistanceToLookAt, the z gap to the look point. Reset destroys the helper,
 * so Init must run again before any method that starts a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleFieldCamera : Singleton<BattleFieldCamera>
{
    /** 摄像机自动移动速度 **/
    private const float MOVE_SPEED = 50f;
    /** 摄像机目标点和当前摄像机之间的最小距离（小于MIN_MOVE_DISTANCE的自动移动将不会再生效） **/
    private const float MIN_MOVE_DISTANCE = 3f;
    /** 战斗战斗开始特写的位置移动速度（原来是 80，看起来有些过快了） **/
    private const float FOCUS_MOVE_SPEED = 100f;
    /** 战斗开始特写的旋转角度 **/
    private const float FOCUS_ROTATE_ANGLE_X = 28f;
    /** 旋转角度 **/
    public const float ROTATE_ANGLE_X = 40f;
    /** 特写移动时的加速度(50) ->原  **/
    private const float FOCUS_MOVE_ACCELERATION = 50f;
    /** 特写点的摄像机高度 30 **/
    private const float FOCUS_HEIGHT = 30f;
    
    /** 最大摄像机高度 **/
    private const float MAX_HEIGHT = 50f;
    
    private UnityEngine.Camera mCamera;
    
    /** 默认情况下，摄像机距离它正在看的目标点的距离 **/
    private float mHerDistanceToLookAt;

    /** 摄像机漫游区域 **/
    private readonly Rect mRect = new Rect(-30, -10- 70, 60, 134);

    /** 摄像机漫游区域 矫正 **/
    private Rect mClampRect;

    /** 因为鸣沙山是斜着的，所以上下反出有一点距离  **/
    public float mHeight = MAX_HEIGHT;

    /**  漫游摄像机必须是空的component **/
    private EmptyComponent mEmptyComponent;

    /** 是否自动移动时暂停 **/
    private bool mPauseAutoMove;

    /** 是否正在缩放 **/
    private bool mPinching;

    /** 备用军队的ID **/
    private int mBackupArmyId;

    /** 上 1  下 -1 **/
    private int mFactor = 1;

    /// <summary>
    /// Only cruise uses this, to pick path 1 or 2.
    /// </summary>
    private System.Random mRand = new System.Random();

    /// <summary>
    /// BattleFieldPinch sets this during two-finger gestures; while it is true, automove skips its
    /// gliding step.
    /// </summary>
    public bool IsPinching
    {
        get { return mPinching;}
        set { mPinching = value; }
    }

    /**
     * 摄像机
     * **/
    public UnityEngine.Camera MainCamera
    {
        get
        {
            return mCamera;
        }
    }

    public void Init()
    {
        // Reset stops coroutines, destroys any earlier helper and unsubscribes OnCreateBackupArmy,
        // so calling Init again does not add a second handler.
        Reset();

        mHeight = MAX_HEIGHT;

        mPauseAutoMove = false;

        // Needs a GameObject named exactly "Main Camera"; otherwise Find returns null and the
        // following lines throw.
        mCamera = GameObject.Find("Main Camera").camera;

        mEmptyComponent = Utils.AddComponentIfNotExist<EmptyComponent>(mCamera.gameObject);

        FreeCameraCtrl freeCameraCtrl = mCamera.gameObject.GetComponent<FreeCameraCtrl>();

        if (freeCameraCtrl)
        {
            freeCameraCtrl.enabled = false;
        }

        AudioListener audioListener = mCamera.gameObject.GetComponent<AudioListener>();

        if (audioListener)
        {
            audioListener.enabled = false;
        }

        mFactor = 1;
        // The defender gets -1, which mirrors every z offset, path key and pitch formula below.
        if (!Singleton<BattleMgr>.Instance.IsAttacker)
        {
            mFactor = -1;
        }

        // Must come after mHeight and mFactor are set, since both feed mHerDistanceToLookAt and
        // mClampRect.
        recalcParams();

        BattleEvent.OnCreateBackupArmy += OnCreateBackupArmy;

        mBackupArmyId = 0;

        mPinching = false;
    }

    /**
     * 漫游
     * **/
    public void Cruise()
    {
        mEmptyComponent.StartCoroutine(cruise());
    }

    public void Reset()
    {
        if (mEmptyComponent)
        {
            mEmptyComponent.StopAllCoroutines();

            GameObject.DestroyImmediate(mEmptyComponent);
            mEmptyComponent = null;
        }

        BattleEvent.OnCreateBackupArmy -= OnCreateBackupArmy;
        mBackupArmyId = 0;
    }

    private void OnCreateBackupArmy(int id)
    {
        mBackupArmyId = id;
    }

    private IEnumerator cruise()
    {
        Vector3 target;

        // With no counted blue army, target stays zero, so z becomes -mHerDistanceToLookAt (about
        // -59.6 at height 50).
        getAutoMoveLookat(out target);

        float z = target.z - mHerDistanceToLookAt;

        LinkedList<Bezier.KeyData> listKeyData;

        // Next(1, 3) excludes 3, so pathId is 1 or 2.
        listKeyData = getCruisePath(z, mRand.Next(1, 3));

        Bezier bezier = new Bezier();

        int idx = 0;

        foreach (Bezier.KeyData keyData in listKeyData)
        {
            // Each key position becomes a curve point; that point's own key data then takes the
            // curve position plus this key's direction and speed, which the walker later returns
            // as CurKeyData.
            bezier.AddPoint(keyData.vPos);

            Bezier.Point point = bezier.PointIndexOf(idx++);

            point.keyData.vPos = point.Pos;
            point.keyData.vCameraDir = keyData.vCameraDir;
            point.keyData.fSpeed = keyData.fSpeed;
        }

        Bezier.Walker walker = new Bezier.Walker();

        walker.BindBezier(bezier, 0f, false);

        walker.Play(1f);

        // Update(0) fills CurKeyData for the starting key before the first frame moves.
        walker.Update(0f);

        while (walker.IsPlaying)
        {
            // Writes the transform directly, so pitch comes from the key direction rather than
            // updateCameraDir, and no position event fires during the cruise.
            mCamera.transform.position = walker.CurKeyData.vPos;
            mCamera.transform.rotation = Quaternion.LookRotation(walker.CurKeyData.vCameraDir);

            walker.Update(Time.deltaTime);

            yield return true;
        }

        //战场加载完成 -> battleField特写摄像机
        Singleton<BattleMgr>.Instance.BattleFieldLoadFinished();
    }

    /// <summary>
    /// 创建战斗摄像机的漫游路径
    /// mFactor == 1是进攻方(右方)
    /// mFactor == -1是防守方(左方)
    /// 
    /// 路径：
    /// 1：公路
    /// 2：鸣沙山
    /// </summary>
    private LinkedList<Bezier.KeyData> getCruisePath(float z,int pathId)
    {
        // Any pathId other than 1 or 2 returns an empty list.
        LinkedList<Bezier.KeyData> listKeyData = new LinkedList<Bezier.KeyData>();
        // Here ROTATE_ANGLE_X (40) and FOCUS_HEIGHT (30) act as plain distances. At height 50 the
        // camera goes from y 10, z 40 to y 20, then to y 50 at the army z, pitching from 10° to
        // 40° and speeding up from 50 to 60.
        if(pathId ==1){
                Bezier.KeyData startData = new Bezier.KeyData();
                //公路-起始点
                startData.vPos.Set(0, mHeight - ROTATE_ANGLE_X, 40 * mFactor);
                // Multiplying by mFactor flips both the pitch and the forward vector, so the
                // defender still looks down, but along -z.
                startData.vCameraDir = Quaternion.Euler(10f * mFactor, 0, 0) * Vector3.forward * mFactor;
                startData.fSpeed = MOVE_SPEED;

                listKeyData.AddLast(startData);

                Bezier.KeyData keyData2 = new Bezier.KeyData();

                //公路-过渡点
                keyData2.vPos.Set(0, mHeight -FOCUS_HEIGHT, (ROTATE_ANGLE_X + z) * 0.5f * mFactor);
                keyData2.vCameraDir = Quaternion.Euler(25f * mFactor, 0, 0) * Vector3.forward * mFactor;
                keyData2.fSpeed = MOVE_SPEED + 5;

                listKeyData.AddLast(keyData2);

                Bezier.KeyData keyData3= new Bezier.KeyData();

                //公路-终点：军队存在区域的第一个点
                keyData3.vPos.Set(0, mHeight , z * mFactor);
                keyData3.vCameraDir = Quaternion.Euler(ROTATE_ANGLE_X * mFactor, 0, 0) * Vector3.forward * mFactor;
                keyData3.fSpeed = MOVE_SPEED + 10;

                listKeyData.AddLast(keyData3);

        }else if(pathId == 2){
                // At height 50 this path drops from y 90 through 70 to 50 while advancing 20 units
                // in z. Speed falls from 40 to 30 and pitch from 60° to 40°.
                Bezier.KeyData keyData1 = new Bezier.KeyData();

                //鸣沙山-起始点
                keyData1.vPos.Set(0, mHeight + ROTATE_ANGLE_X, (z - 20) * mFactor);
                keyData1.vCameraDir = Quaternion.Euler(60 * mFactor, 0, 0) * Vector3.forward * mFactor;
                keyData1.fSpeed = 40f;

                listKeyData.AddLast(keyData1);
        
                Bezier.KeyData keyData2 = new Bezier.KeyData();
                //鸣沙山-过渡点
                keyData2.vPos.Set(0, mHeight + 20, (z - 15) * mFactor);
                keyData2.vCameraDir = Quaternion.Euler(50 * mFactor, 0, 0) * Vector3.forward * mFactor;
                keyData2.fSpeed = 35f;
        
                listKeyData.AddLast(keyData2);
        
                Bezier.KeyData keyData3 = new Bezier.KeyData();

                //鸣沙山-终点：军队存在区域的第一个点
                keyData3.vPos.Set(0, mHeight, z * mFactor);
                keyData3.vCameraDir = Quaternion.Euler(ROTATE_ANGLE_X * mFactor, 0, 0) * Vector3.forward * mFactor;
                keyData3.fSpeed = 30f;
        
                listKeyData.AddLast(keyData3);
        }

        return listKeyData;
    }

    public Vector3 position
    {
        get
        {
            return mCamera.transform.position;
        }
        set
        {
            Vector3 pos = value;

            // clamp returns its input unchanged, so only the x override below alters the value.
            pos = clamp(pos);

            pos.x = 0;

            mCamera.transform.position = pos;

            // Pitch is recomputed from the new z on every assignment, so every move also re-aims
            // the camera.
            mCamera.transform.localRotation = updateCameraDir(mCamera.transform.position.z);

            if (BattleEvent.OnBattleFieldCameraPositionChanged != null)
            {
                BattleEvent.OnBattleFieldCameraPositionChanged();
            }
        }
    }

    private Vector3 clamp(Vector3 pos)
    {
        return pos;
    }

    public void LookAt(Vector3 vLookAt)
    {
        Vector3 vTarget = position;

        // Same placement as automove: for the attacker at height 50, a look point at z 20 puts the
        // camera at z -39.6.
        vTarget.z = vLookAt.z - mFactor * mHerDistanceToLookAt;
        vTarget.x = vLookAt.x;

        // Assigning and reading back position runs vTarget through the setter (x forced to 0).
        // Restoring oldpos lets moveto start from the real pose; this also fires the position
        // event twice.
        Vector3 oldpos = position;
        position = vTarget;
        vTarget = position;
        position = oldpos;

        mEmptyComponent.StartCoroutine(moveto(vTarget));
    }

    private IEnumerator moveto(Vector3 pos)
    {
        // The first step happens one frame after the call.
        yield return true;

        Vector3 vec = pos - position;

        float distance = vec.magnitude;

        float offset = MOVE_SPEED * Time.deltaTime;

        // totalTime caps the glide. For example, 30 units at speed 50 allow 0.6 s, after which the
        // camera snaps to pos.
        float totalTime = distance / MOVE_SPEED;

        float curTotalTime = 0f;

        curTotalTime += Time.deltaTime;

        // Each += goes through the position setter, so every step zeroes x, re-pitches and raises
        // the event.
        while (distance > offset)
        {
            Vector3 dir = vec.normalized;

            position += dir * offset;

            vec = pos - position;

            distance = vec.magnitude;

            yield return true;

            offset = MOVE_SPEED * Time.deltaTime;

            curTotalTime += Time.deltaTime;

            if (curTotalTime > totalTime)
            {
                break;
            }
        }

        position = pos;
    }

    /// <summary>
    /// 暂停自动移动（仍然在内部计算）
    /// </summary>
    public void PauseAutoMove(bool pause)
    {
        // While true, automove yields each frame without reading armies or moving.
        mPauseAutoMove = pause;
    }

    public void AutoMove()
    {
        // Runs until Reset stops the helper's coroutines; calling it twice runs two followers at
        // once.
        mEmptyComponent.StartCoroutine(automove());
    }

    private IEnumerator automove()
    {
        Vector3 lookatPos;

        // A one-off glide to the first look point happens before the follow loop.
        if (getAutoMoveLookat(out lookatPos))
        {
            Vector3 pos = position;

            pos.z = lookatPos.z - mFactor * mHerDistanceToLookAt;
            pos.x = lookatPos.x;

            Vector3 oldpos = position;
            position = pos;
            pos = position;
            position = oldpos;

            yield return mEmptyComponent.StartCoroutine(moveto(pos));
        }

        while (true)
        {
            if (mPauseAutoMove)
            {
                yield return true;

                continue;
            }

            if (getAutoMoveLookat(out lookatPos))
            {
                //y方向上做路径插值，避免太突兀，其他直接设置位置
                float targetZ = lookatPos.z - mFactor * mHerDistanceToLookAt;

                //距离大了才移动
                if (Mathf.Abs(targetZ - position.z) > MIN_MOVE_DISTANCE && !IsPinching)
                {
                    Vector3 targetPos = position;

                    // Only this branch writes mHeight into y, so a height changed by SetHeight
                    // shows on the next glide.
                    targetPos.y = mHeight;
                    targetPos.z = targetZ;

                    yield return mEmptyComponent.StartCoroutine(moveto(targetPos));
                }

                // Afterwards z snaps to the target every frame, even while pinching or within
                // MIN_MOVE_DISTANCE.
                Vector3 pos = position;

                pos.x = lookatPos.x;
                pos.z = lookatPos.z - mFactor * mHerDistanceToLookAt;

                pos.x = 0;

                position = pos;
            }

            yield return true;
        }
    }

    private bool getAutoMoveLookat(out Vector3 lookatpos)
    {
        lookatpos = Vector3.zero;

        // Returns false with zero when ListArmyBlue is empty.
        int count = Singleton<ArmyMgr>.Instance.ListArmyBlue.Count;

        if ( count == 0)
        {
            return false;
        }

        foreach (Army army in Singleton<ArmyMgr>.Instance.ListArmyBlue)
        {
            //如果是备用军队，但是还没出现的时候位置不参与计算
            if (mBackupArmyId == army.id)
            {
                count--;
                continue;
            }

            lookatpos += army.position;
        }

        // If the only blue army is the backup one, count is 0 and there is nothing to look at.
        if (count == 0)
        {
            lookatpos = Vector3.zero;
            return false;
        }

        // Averages the counted positions; for example, blue armies at z 0 and 20 give 10.
        lookatpos /= count;

        // Shifts toward +z by 10 at MAX_HEIGHT and 6 at the lowest height (30), regardless of
        // mFactor; the example becomes 20.
        lookatpos += new Vector3(0f,0f,10f * mHeight/MAX_HEIGHT);
		
        return true;
    }

    private Quaternion updateCameraDir(float z)
    {
        //当接近上边或下边时自动调整视角
        float fRotationMax = 25;//最大角度

        float fMaxZ = 70;//起始位置

        float fRotateAngleX = ROTATE_ANGLE_X;

        // For the attacker, pitch rises 25° per 140 units from z -70: z 0 gives 52.5° and z 70
        // gives 65°. At or below -70 it stays 40°, and beyond 70 it keeps rising.
        if (mFactor == 1)
        {
            if (z > -fMaxZ)
            {
                fRotateAngleX = ROTATE_ANGLE_X + (z + fMaxZ) * 1.0f / (fMaxZ * 2f) * fRotationMax;
            }
        }
        else
        {
            // The defender mirrors this: 40° at z 70 or more, rising as z falls.
            if (z < fMaxZ)
            {
                fRotateAngleX = ROTATE_ANGLE_X + (fMaxZ - z) * 1.0f / (fMaxZ * 2f) * fRotationMax;
            }
        }
        return Quaternion.Euler(fRotateAngleX, 0, 0);
    }

    /// <summary>
    /// 战场开始特写动画
    /// </summary>
    /// <param name="pos"></param>
    public void FocusAt(Vector3 pos)
    {
        // Clearing the id lets the backup army count again in getAutoMoveLookat.
        mBackupArmyId = 0;

        // The current pose is saved so ReleaseFocus can return toward it.
        mFocusMoveStartNode.position = mCamera.transform.position;
        mFocusMoveStartNode.rotation = mCamera.transform.rotation;

        Vector3 endPos = new Vector3();

        // tan(62°)·30 − 12 ≈ 44.4, so the close-up sits 44.4 units behind pos along z, at height
        // 30 and pitched 28°.
        float beta = Mathf.Tan((90f - FOCUS_ROTATE_ANGLE_X) * Mathf.Deg2Rad) * FOCUS_HEIGHT - 12;

        endPos.z = pos.z - mFactor * beta;
        endPos.y = FOCUS_HEIGHT;
        endPos.x = pos.x;

        mFocusMoveEndNode.position = endPos;
        mFocusMoveEndNode.rotation = Quaternion.Euler(FOCUS_ROTATE_ANGLE_X, 0, 0);

        //开始位置走到结束点
        mEmptyComponent.StartCoroutine(focusMove2(mFocusMoveStartNode, mFocusMoveEndNode));
    }

    /// <summary>
    /// 释放镜头
    /// </summary>
    public void ReleaseFocus()
    {
        Vector3 lookatPos;

        // Only z of the saved start pose follows the current armies, and rotation is recomputed
        // for it; x and y keep their values from when FocusAt ran.
        if (getAutoMoveLookat(out lookatPos))
        {
            mFocusMoveStartNode.position.z = lookatPos.z - mFactor * mHerDistanceToLookAt;
            mFocusMoveStartNode.rotation = updateCameraDir(mFocusMoveStartNode.position.z);
        }

        mFocusMoveStartNode.position = clamp(mFocusMoveStartNode.position);

        // Runs the focus move in reverse, from the close-up node filled by FocusAt back to the
        // start node.
        mEmptyComponent.StartCoroutine(focusMove2(mFocusMoveEndNode, mFocusMoveStartNode));
    }

    /// <summary>
    /// MoveNode is a class with plain fields, so ReleaseFocus can edit position.z in place on the
    /// shared node.
    /// </summary>
    private MoveNode mFocusMoveStartNode = new MoveNode();
    private MoveNode mFocusMoveEndNode = new MoveNode();
    
    private class MoveNode
    {
        public Vector3 position;
        public Quaternion rotation;
    }
    
    /// <summary>
    /// Straight-line move whose speed starts at 100 and grows by 50 per second; pitch is lerped by
    /// the fraction covered, then the camera snaps to end.
    /// </summary>
    private IEnumerator focusMove(MoveNode start, MoveNode end)
    {
        yield return true;

        float speed = FOCUS_MOVE_SPEED;
        
        float offset = speed * Time.deltaTime;
        
        Vector3 vec = end.position - start.position;

        Vector3 dir = vec.normalized;

        float length = vec.magnitude;
        
        Vector3 curPos = start.position;
        
        float distance = (end.position - curPos).magnitude;
        
        while (offset < distance)
        {
            curPos += offset * dir;
            
            distance -= offset;
            
            mCamera.transform.position = curPos;

            mCamera.transform.rotation = Quaternion.Lerp(start.rotation, end.rotation, 1 - distance / length);
            
            if (BattleEvent.OnBattleFieldCameraPositionChanged != null)
            {
                BattleEvent.OnBattleFieldCameraPositionChanged();
            }

            yield return true;
            
            speed += Time.deltaTime * FOCUS_MOVE_ACCELERATION;
            
            offset = speed * Time.deltaTime;
        }
        
        mCamera.transform.position = end.position;
        mCamera.transform.rotation = end.rotation;

        if (BattleEvent.OnBattleFieldCameraPositionChanged != null)
        {
            BattleEvent.OnBattleFieldCameraPositionChanged();
        }
    }

    private IEnumerator focusMove2(MoveNode start, MoveNode end)
    {
        yield return true;
        
        Vector3 vec = end.position - start.position;
        
        float length = vec.magnitude;

        // SpringPosition moves the camera toward end.position with strength 18; this loop only
        // drives rotation and events.
        SpringPosition.Begin(mCamera.gameObject, end.position, 18f);

        // Ends once within √0.1 ≈ 0.32 units of the end.
        while ((mCamera.transform.position - end.position).sqrMagnitude > 0.1f)
        {
            Vector3 curPos = mCamera.transform.position;

            float offset = (curPos - start.position).magnitude;

            float distance = length - offset;

            // The fraction is the distance from start over the path length; Quaternion.Lerp clamps
            // it to 0..1 if the spring overshoots.
            mCamera.transform.rotation = Quaternion.Lerp(start.rotation, end.rotation, 1 - distance/length);
            
            if (BattleEvent.OnBattleFieldCameraPositionChanged != null)
            {
                BattleEvent.OnBattleFieldCameraPositionChanged();
            }
            
            yield return true;
        }
        
        // The spring component is removed before the snap, so it stops moving the camera.
        GameObject.DestroyImmediate(mCamera.gameObject.GetComponent<SpringPosition>());

        mCamera.transform.position = end.position;
        mCamera.transform.rotation = end.rotation;
        
        if (BattleEvent.OnBattleFieldCameraPositionChanged != null)
        {
            BattleEvent.OnBattleFieldCameraPositionChanged();
        }
    }

    //缩放代码

    public void InitPinch()
    {
    }

    public void EnablePinch(bool enable)
    {   
    }
    
    /// <summary>
    /// 重算最大高度、摄像机漫游区域等数据
    /// </summary>
    private void recalcParams()
    {
        // tan(50°) ≈ 1.19, so the gap is about 59.6 at height 50 and 35.8 at height 30.
        mHerDistanceToLookAt = Mathf.Tan((90f - ROTATE_ANGLE_X) * Mathf.Deg2Rad) * mHeight;

        mClampRect = mRect;

        // For the attacker at height 50, y becomes -80 − 59.6 = -139.6.
        mClampRect.y = mRect.y - mFactor * mHerDistanceToLookAt;
    }

    public void SetHeight(float height)
    {
        mHeight = height;

        // The height is kept between 30 and 50; the gap is recomputed, but mClampRect keeps its
        // Init value.
        Utils.Clamp(ref mHeight, FOCUS_HEIGHT, MAX_HEIGHT);

        mHerDistanceToLookAt = Mathf.Tan((90f - ROTATE_ANGLE_X) * Mathf.Deg2Rad) * mHeight;
    }

    public float GetHeight()
    {
        return mHeight;
    }
}
