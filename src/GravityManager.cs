/*
 * Drops GravityObjects onto the surface below them. Three masked downward rays of 100 units, from
 * the bottom's left, centre and right points, find the nearest hit; if none hits, FindGround casts
 * sideways along the floor's y and recasts from the ledge it finds. ApplyGravity adds the object
 * to the static m_FallingObjects list. It then either tweens the object down, calling HitGround at
 * the end, or calls HitGround at once when the gap is 0.1 or less. HitGround sets the z order, may
 * reparent, clears the falling state and fires landing callbacks, while TweenHorizontal may slide
 * the object sideways at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GravityManager : MainComponent
{
    public enum Dirrection
    {
        Left,
        Right
    }

    /// <summary>
    /// Objects mid-fall; ApplyGravity ignores any object listed here until HitGround removes it.
    /// </summary>
    public static List<GameObject> m_FallingObjects = new List<GameObject>();

    public static List<RaycastHit2D> GetRays(GravityObject go, Vector3 offset)
    {
        var rays = new List<RaycastHit2D>();
        // Order is left, centre, right; TweenHorizontal compares indices 0 and 2 as the two sides.
        rays.Add(Physics2D.Raycast(go.m_Bottom.GetLeftSidePoint() + offset, -Vector2.up, 100f, go.m_Parameters.m_Mask));
        rays.Add(Physics2D.Raycast(go.m_Bottom.GetCenterPoint() + offset, -Vector2.up, 100f, go.m_Parameters.m_Mask));
        rays.Add(Physics2D.Raycast(go.m_Bottom.GetRightSidePoint() + offset, -Vector2.up, 100f, go.m_Parameters.m_Mask));
        return rays;
    }

    public static float GetMinimumDistance(GravityObject go)
    {
        return GetMinimumDistance(GetRays(go, Vector3.zero));
    }

    /// <summary>
    /// A ray that hit nothing reports distance 0, so it counts as infinitely far here.
    /// </summary>
    public static float GetMinimumDistance(List<RaycastHit2D> rays)
    {
        return rays.Min(x => x.collider == null ? float.MaxValue : x.distance);
    }

    public static float GetMaximumDistance(List<RaycastHit2D> rays)
    {
        // Unlike the minimum, misses take part here with their distance of 0.
        return rays.Max(x => x.distance);
    }

    public static RaycastHit2D GetMaximumDistanceRay(List<RaycastHit2D> rays)
    {
        // Recomputes the maximum for each element and returns the first ray matching it.
        return rays.FirstOrDefault(x => x.distance == GetMaximumDistance(rays));
    }

    public static RaycastHit2D GetMinimumDistanceRay(List<RaycastHit2D> rays)
    {
        // Skips misses, so when all three rays miss it returns the default hit with a null
        // collider, which ApplyGravity treats as the cue for FindGround.
        return rays.FirstOrDefault(x => x.collider != null && x.distance == GetMinimumDistance(rays));
    }

    /// <summary>
    /// Puts the object at its idle z order for its floor, shifted by the landing surface's z when
    /// there is one.
    /// </summary>
    private static void OrderObject(GravityObject go, RaycastHit2D hit)
    {
        if (hit.collider == null)
        {
            go.transform.position = go.GetOrderedPosition(go.transform.position, ZLayer.Idle, go.m_Floor);
            return;
        }
        go.transform.position = go.GetOrderedPosition(go.transform.position, ZLayer.Idle, go.m_Floor) + new Vector3 (0, 0, hit.collider.transform.position.z);
    }

    public static void EnableElevator(GravityObject go, bool value)
    {
    }

    /// <summary>
    /// Casts from the object's position plus offset and passes the nearest real hit on.
    /// </summary>
    public static void ApplyGravity(GravityObject go, bool useSounds = true, Vector3 offset = new Vector3())
    {
        EnableElevator(go, false);
        var rays = GetRays(go, offset);
        ApplyGravity(go, rays, GetMinimumDistanceRay(rays), useSounds, offset);
        EnableElevator(go, true);
    }

    public static void ApplyGravity(GravityObject go, List<RaycastHit2D> hits, RaycastHit2D minHit, bool useSounds = true, Vector3 offset = new Vector3())
    {
        if (IsAlreadyFalling(go))
        {
            return;
        }
        if (minHit.collider == null)
        {
            FindGround(go, ref minHit, ref hits);
        }

        m_FallingObjects.Add(go.gameObject);
        // Example: a nearest hit 0.05 below lands at once with no tween; one 3 below tweens for
        // 0.3 s, or 0.6 s with BounceIn.
        var dist = minHit.distance;
        var targ = minHit.point;
        if (dist > 0.1f)
        {
            TweenVertical(go, dist, targ, minHit, useSounds);
        }
        else
        {
            HitGround(go, minHit, useSounds);
        }
        // Called right after the vertical step starts, so any sideways slide overlaps the fall.
        TweenHorizontal(hits, dist, go, offset);
    }

    private static void TweenVertical(GravityObject go, float distance, Vector2 target, RaycastHit2D hit, bool useSound)
    {
        go.SetFalling(true);
        // A fall that found no surface has no collider and, as in OrderObject, adds no z.
        var floorZ = hit.collider == null ? 0f : hit.collider.transform.position.z;
        // BounceIn doubles the duration (distance/5 instead of distance/10, both clamped to
        // 0.1..2); both calls aim y at the hit point minus m_Bottom.m_Center.y.
        if (go.m_Parameters.m_FallMethod == UITweener.Method.BounceIn)
        {
            TweenPositionY.Begin(go.gameObject, Mathf.Clamp(distance / 5f, 0.1f, 2f), go.transform.position.y, target.y - go.m_Bottom.m_Center.y, floorZ, true,
            go.m_Parameters.m_FallMethod, null
                , delegate
                {
                    HitGround(go, hit, useSound);
                }, go.m_Floor);
            return;
        }
        TweenPositionY.Begin(go.gameObject, Mathf.Clamp(distance / 10f, 0.1f, 2f), go.transform.position.y, target.y - go.m_Bottom.m_Center.y, floorZ, true,
        go.m_Parameters.m_FallMethod, delegate
            {
                HitGround(go, hit, useSound);
            }, go.m_Floor);

    }

    private static void FindGround(GravityObject go, ref RaycastHit2D hit, ref List<RaycastHit2D> hits)
    {
        // Casts both ways from the object's x at the floor rect's y; the ray along +x is stored as
        // left and the one along -x as right.
        var orgRayPos = new Vector2(go.transform.position.x, CameraControll.CallGetFloorRect(go.m_Floor).y);
        var dir = Dirrection.Left;
        var left = Physics2D.Raycast(orgRayPos, Vector2.right, 100f, go.m_Parameters.m_Mask);
        var right = Physics2D.Raycast(orgRayPos, -Vector2.right, 100f, go.m_Parameters.m_Mask);
        // If the +x ray misses, the -x hit is used; if only the -x ray misses, the +x hit; with
        // both hitting, the nearer hit is used, and a tie uses the -x hit.
        if (left.collider == null)
        {
            dir = Dirrection.Left;
        }
        else if (right.collider == null)
        {
            dir = Dirrection.Right;
        }
        else if (left.distance > right.distance)
        {
            dir = Dirrection.Left;
        }
        else if (left.distance < right.distance)
        {
            dir = Dirrection.Right;
        }

        hit = dir == Dirrection.Left ? right : left;
        // Distance becomes the height above the floor rect, so the fall covers that amount; y 5
        // over a floor at 2 gives 3.
        hit.distance = go.transform.position.y - CameraControll.CallGetFloorRect(go.m_Floor).y;

        // The downward rays are recast, shifted in x to the found hit, so TweenHorizontal works
        // from the ledge's position.
        hits = GetRays(go, new Vector3((dir == Dirrection.Left ? right.point.x : left.point.x) - go.transform.position.x, 0f, 0f));
    }

    private static void HitGround(GravityObject go, RaycastHit2D hit, bool useSounds)
    {
        OrderObject(go, hit);
        // With m_CanChangeParent set, the object is parented to the surface it landed on; an
        // object that can't change floor is not parented to the elevator.
        if (go.m_Parameters.m_CanChangeParent)
        {
            if (go.m_Parameters.m_CanChangeFloor)
            {
                go.transform.SetParent(hit.transform);
            }
            else
            {
                if (Elevator.CallGetElevator().transform != hit.transform)
                {
                    go.transform.SetParent(hit.transform);
                }
            }
        }
        m_FallingObjects.Remove(go.gameObject);
        go.SetFalling(false);
        // A landing with no surface still clears the falling state, but skips the sound, callbacks
        // and character repositioning.
        if (hit.transform == null)
        {
            return;
        }
        // Every GravityObject on the same GameObject gets its m_HitGroundDelegate called, not only
        // go.
        var comps = go.GetComponents<GravityObject>();
        if (useSounds)
        {
            go.DropSound();
        }
        for (int i = 0; i < comps.Length; i++)
        {
            if (comps[i].m_HitGroundDelegate != null)
            {
                comps[i].m_HitGroundDelegate();
            }
        }
        if (go.GetComponent<Character>() != null)
        {
            CharRepositioning.RepositionCharacters();
        }
    }

    /// <summary>
    /// Slides the object sideways when one side of its base overhangs much deeper than the other;
    /// any nonzero offset or fewer than three rays skips this.
    /// </summary>
    private static void TweenHorizontal(List<RaycastHit2D> hits, float distance, GravityObject go, Vector3 offset)
    {
        if (offset != new Vector3())
        {
            return;
        }

        if(hits.Count < 3)
        {
            return;
        }

        var dirMin = 0;
        var realMin = 0;
        var realMinDis = 0f;
        var dirMinDis = 0f;

        for (int i = 0; i < hits.Count; i++)
        {
            var hit = hits[i];
            // Misses become float.MaxValue so a side over nothing counts as deepest; the change is
            // written back into the caller's list.
            hit.distance = hits[i].collider == null ? float.MaxValue : hits[i].distance; 
            hits[i] = hit;
        }

        // dirMin is the index of the nearer side and realMinDis its distance; realMin and
        // dirMinDis are the other side's. Left 0.2 and right 1.5 give dirMin 0, realMin 2 and a
        // gap of 1.3; equal sides leave the gap at 0.
        if (hits[0].distance > hits[2].distance)
        {
            dirMin = 2;
            realMinDis = hits[2].distance;
            realMin = 0;
            dirMinDis = hits[0].distance;
        }
        else if (hits[0].distance < hits[2].distance)
        {
            dirMin = 0;
            realMinDis = hits[0].distance;
            realMin = 2;
            dirMinDis = hits[2].distance;
        }

        // Gaps under 0.3 count as level ground.
        if (Mathf.Abs(dirMinDis - realMinDis) < 0.3f)
        {
            return;
        }

        bool lift = false;

        foreach (var hit in hits)
        {
            if (hit.collider != null && hit.collider.name == "Liftas")
            {
                lift = true;
            }

        }
        // A hit on a collider named Liftas among the rays skips the slide when the deeper side is
        // the right one (index 2).
        if (realMin > 1 && lift)
        {
            return;
        }

        // Casts from the deeper side's bottom point, lowered by the nearer distance, toward the
        // nearer side, then moves that hit distance that way; a miss moves 0. In the example it
        // starts from point 2 lowered by 0.2 and moves -x.
        var ledgeHit = Physics2D.Raycast(go.m_Bottom.GetPointByIndex(realMin) - new Vector3(0f, realMinDis), dirMin < 1 ? -Vector2.right : Vector2.right, 100f, go.m_Parameters.m_Mask);
        TweenPositionX.Begin(go.gameObject, Mathf.Clamp(distance / 10f, 0.1f, 2f), go.transform.position.x, go.transform.position.x - (dirMin < 1 ? ledgeHit.distance : -ledgeHit.distance), true, UITweener.Method.EaseIn, null);
    }

    /// <summary>
    /// Picks the last ray with the smallest raw distance, since &lt;= lets later ties win; misses
    /// count as 0 here.
    /// </summary>
    private static void CalcDistanceAndTarget(ref float dist, ref Vector2 targ, ref RaycastHit2D hit, List<RaycastHit2D> hits)
    {
        int index = 0;
        float minValue = float.MaxValue;
        for (int i = 0; i < hits.Count; i++)
        {
            if (hits[i].distance <= minValue)
            {
                minValue = hits[i].distance;
                index = i;
            }
        }
        hit = hits[index];
        dist = hit.distance;
        targ = hit.point;
    }

    private static bool IsAlreadyFalling(GravityObject go)
    {
        return m_FallingObjects.Contains(go.gameObject);
    }
}
