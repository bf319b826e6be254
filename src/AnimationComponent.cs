/// <summary>
/// Plays, measures and checks named clips on the legacy Animation component of the GameObject held
/// in m_PsGameObject.m_ObjInstance. PlayAnimation and GetDuration first call ContainAnimation,
/// which returns false when the instance is null or the clip is missing, so unknown names are
/// ignored. Playing without crossfade rewinds the clip before starting it, which restarts a clip
/// that is already running. GetDuration returns the clip length in seconds, or 1 when the clip is
/// absent, so callers always get a nonzero value.
/// </summary>
public class AnimationComponent : IEventHandler
{
        #region public functions
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="animationName">动画名称</param>
        /// <param name="crossFade">是否渐变动画</param>
        public void PlayAnimation(string animationName, bool crossFade = true)
        {
            if (ContainAnimation(animationName))
            {
                if (crossFade)
                {
                    m_PsGameObject.m_ObjInstance.animation.CrossFade(animationName);
                }
                else
                {
                    m_PsGameObject.m_ObjInstance.animation.Rewind(animationName);//动画回绕到起始位置
                    m_PsGameObject.m_ObjInstance.animation.Play(animationName);
                }
            }
        }

        /// <summary>
        /// 获取动画的持续时间
        /// </summary>
        /// <param name="animationName">动画名称</param>
        /// <returns>动画持续时间</returns>
        public float GetDuration(string animationName)
        {
            if (ContainAnimation(animationName))
            {
                return m_PsGameObject.m_ObjInstance.animation[animationName].length;
            }
            return 1f;
        }

        /// <summary>
        /// 是否有对应动画
        /// </summary>
        /// <param name="animationName">动画名称</param>
        /// <returns>true：有此动画；false：没有此动画</returns>
        public bool ContainAnimation(string animationName)
        {
            if (m_PsGameObject.m_ObjInstance != null)
            {
                return m_PsGameObject.m_ObjInstance.animation.GetClip(animationName) != null;
            }
            else
            {
                return false;
            }

        }
        #endregion
    
}
