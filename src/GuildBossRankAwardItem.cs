/*
 * A MonoBehaviour whose Start and Update have empty bodies, so it does no work.
 */
using UnityEngine;

public class GuildBossRankAwardItem : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
