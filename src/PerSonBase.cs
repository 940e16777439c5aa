using UnityEngine;

/// <summary>
/// Lifecycle hooks with empty defaults, so subclasses override only what they need.
/// </summary>
public class PerSonBase : MonoBehaviour {
    //进入场景
    public virtual void OnStarEnter() { }
    //厨师等待
    public virtual void OnWait() { }
    //站立
    public virtual void OnLevel() { }
    //暂停 --- 动画停止
    public virtual void OnPause(bool isPauseAniamtion = true) { }
    //继续 继续动画
    public virtual void OnContiniu() { }
    //归还对象池
    public virtual void OnReturPool() { }
}
