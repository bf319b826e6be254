/*
 * Drives all pets of an exploration as a group. BeginExplore starts the run animation and a
 * movement sound, and EndExplore and ForceOver stop that sound. TurnAround and Update together
 * rotate every pet over a duration. mExploreObjects is cast to ExplorePet throughout, so it must
 * hold only pets.
 */
using UnityEngine;

public class ExplorePetsMgr : BaseExploreObjMgr
{
    private float mTurnTimer;
    private float mTurnDuration;
    private float mTurnSpeed;
    /// <summary>
    /// Accumulated turn in radians, kept between 0 and PI by UpdateTurnAround.
    /// </summary>
    private float mTurnAngle;
    private bool mbCorrectRotate;
    private bool mbIsCorrected;

    private AudioSource mMoveSoundSource;
    private string mStrMoveSoundID = "81";

    public ExplorePetsMgr(ExploreSceneMgr exploreSceneMgr, GameObject spawns, float speed = 1.0f)
        : base(exploreSceneMgr, spawns, speed)
    {

    }

    // 所有精灵做动作
    private void PlayAnim(ExplorePetAnim animIndex, float speed = 1.0f){
        for (int i = 0; i < mExploreObjects.Count; ++i)
        {
            ((ExplorePet)mExploreObjects[i]).PlayAnim(animIndex, speed);
        }
    }

	public void ForcePlace(Vector3 locPos)
	{
		GameObject cInstanceGame = null;
		for (int i = 0; i < mExploreObjects.Count; ++i)
		{
			cInstanceGame = ((ExplorePet)mExploreObjects[i]).GetInstance();
			if(null != cInstanceGame)
			{
				cInstanceGame.transform.localPosition = locPos;
			}
		}
	}

    // 所有精灵朝某方向转身
    // arc 正值时该方向为逆时针正向，负值为顺时针正向
    // bCorrect 是否归正
    // duration 转身时间
    public void TurnAround(float arc, bool bCorrect, float duration = 0.5f)
    {
        mbCorrectRotate = bCorrect;
        mbIsCorrected = false;
        // A positive arc starts the tally at 0 and climbs toward PI; any other arc starts at PI
        // and falls toward 0. This bounds the total turn to half a circle.
        if (arc > 0)
        {
            mTurnAngle = 0;
        }
        else
        {
            mTurnAngle = Mathf.PI;
        }
        
        if (duration > 0)
        {
            mTurnTimer = 0;
            mTurnDuration = duration;
            // Example: an arc of PI over 0.5 s gives 2*PI rad/s, about 0.126 rad per 20 ms frame.
            mTurnSpeed = arc / duration;
        }
        else
        {
            // 直接设置
            for (int ii = 0; ii < mExploreObjects.Count; ++ii)
            {
                ((ExplorePet)mExploreObjects[ii]).TurnAround(arc);
            }
        }
    }

    /// <summary>
    /// 刷帧处理在此处理转身逻辑
    /// </summary>
    private void UpdateTurnAround()
    {
        // Runs while the timer has not passed the duration. Before any TurnAround both values are
        // 0, so the first frame rotates by 0.
        if (mTurnTimer <= mTurnDuration)
        {
            // 匀速转法
            float angleDelta = mTurnSpeed * Time.deltaTime;
            if (angleDelta > 0)
            {
                // Clamping stops the last step from overshooting: with the tally at 3.1 and a step
                // of 0.126, only about 0.042 is applied.
                angleDelta = Mathf.Min(angleDelta, Mathf.PI - mTurnAngle);
            }
            else
            {
                angleDelta = Mathf.Max(angleDelta, -mTurnAngle);
            }            

            for (int ii = 0; ii < mExploreObjects.Count; ++ii)
            {
                ((ExplorePet)mExploreObjects[ii]).TurnAround(angleDelta);
            }

            mTurnAngle += angleDelta;
        }
        mTurnTimer += Time.deltaTime;
    }

    public override void Update()
    {
        base.Update();
        UpdateTurnAround();
    }

    public override void BeginExplore()
    {
        base.BeginExplore();
        PlayAnim(ExplorePetAnim.eRun);
        // The movement sound plays only when audio entry mStrMoveSoundID exists and names a clip.
        // Otherwise the source is cleared, so EndExplore and ForceOver skip stopping it.
        if (DBManager.GetDBAudio().GetSingleAudio(mStrMoveSoundID) != null 
            && !string.IsNullOrEmpty(DBManager.GetDBAudio().GetSingleAudio(mStrMoveSoundID).sAudioName))
        {
            mMoveSoundSource = GameApp.GetAudioManager().PlayEffectAudioWithObj(DBManager.GetDBAudio().GetSingleAudio(mStrMoveSoundID).sAudioName, 0);
        }
        else
        {
            mMoveSoundSource = null;
        }
    }

    public override void EndExplore()
    {
        base.EndExplore();
        PlayAnim(ExplorePetAnim.eIdle);
        if (mMoveSoundSource != null)
        {
            mMoveSoundSource.Stop();
        }

    }

    public void ForceOver()
    {
        if (mMoveSoundSource != null)
        {
            mMoveSoundSource.Stop();
        }
    }
}
