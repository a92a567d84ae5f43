/*
 * Gives its renderer a private copy of the shared material with a fixed render queue, 3500 by
 * default, so other objects sharing that material are unaffected. The copy is destroyed when this
 * object is destroyed.
 */
using UnityEngine;


/// <summary>
/// 小兵动画播放过程中脚本将会改变动态的将动画描述文件的renderQueue设置成一个固定值
/// </summary>
public class SetRenderQueue : MonoBehaviour
{
	private Material mMat;

	public int renderQueue = 3500;

	void Start()
	{
		Renderer ren = GetComponent<Renderer>();

		if (ren == null)
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if (ps != null) ren = ps.GetComponent<Renderer>();
		}

		if (ren != null)
		{
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}
	}

	void OnDestroy()
	{
		if (mMat != null) Destroy(mMat);
	}
}
