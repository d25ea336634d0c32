/*
 * Limits how often each agent may cross one off-mesh link. Use records the time of each crossing
 * for that agent, CanBeTraversed allows another crossing while the agent has fewer than two
 * recorded times, and UpdateLinkState drops times older than five seconds. The limit therefore
 * holds over a sliding window only if UpdateLinkState is called regularly. Restart forgets all
 * usage, and Initialize must set the link before the position getters are used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class RecurrencyLink : IRestartable
{
    private List<LinkUsage> usageTimes = new List<LinkUsage>();

    private const int maxRecurreny = 2;

    private const float maxRecurrenyTime = 5f;

    public OffMeshLink link
    {
        get;
        private set;
    }

    /// <summary>
    /// Looking up usage registers the agent with an empty record if it has none. Example: crossings
    /// at t=1 and t=3 block a third at t=4, and an UpdateLinkState at t=6.5 drops t=1 and allows
    /// one more.
    /// </summary>
    public bool CanBeTraversed(PlayerNumber agentId)
    {
        bool result = false;
        LinkUsage linkUsage = GetLinkUsage(agentId);
        if (linkUsage.times.Count < maxRecurreny)
        {
            result = true;
        }
        return result;
    }

    public Vector3 GetEndPosition()
    {
        return link.endTransform.position;
    }

    public Vector3 GetStartPosition()
    {
        return link.startTransform.position;
    }

    public void Initialize(OffMeshLink link)
    {
        this.link = link;
    }

    public void Restart()
    {
        usageTimes.Clear();
    }

    public void UpdateLinkState()
    {
        float beforeTime = Time.time - maxRecurrenyTime;
        for (int i = 0; i < usageTimes.Count; i++)
        {
            usageTimes[i].RemoveOldEntries(beforeTime);
        }
    }

    public void Use(PlayerNumber agentId)
    {
        LinkUsage linkUsage = GetLinkUsage(agentId);
        linkUsage.times.Add(Time.time);
    }

    private LinkUsage GetLinkUsage(PlayerNumber agentId)
    {
        LinkUsage linkUsage = null;
        for (int i = 0; i < usageTimes.Count; i++)
        {
            if (usageTimes[i].agentId == agentId)
            {
                linkUsage = usageTimes[i];
                break;
            }
        }
        if (linkUsage == null)
        {
            linkUsage = new LinkUsage(agentId);
            usageTimes.Add(linkUsage);
        }
        return linkUsage;
    }

    private class LinkUsage
    {
        public PlayerNumber agentId;

        public List<float> times = new List<float>();

        public LinkUsage(PlayerNumber agentId)
        {
            this.agentId = agentId;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift unvisited items past the current index.
        /// </summary>
        public void RemoveOldEntries(float beforeTime)
        {
            for (int i = times.Count - 1; i >= 0; i--)
            {
                if (times[i] < beforeTime)
                {
                    times.RemoveAt(i);
                }
            }
        }
    }
}
