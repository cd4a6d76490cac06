/*
 * Animates a Transform's position, rotation and scale over frames through extension methods that
 * return IEnumerator, so each does nothing until a Unity coroutine runner such as StartCoroutine
 * iterates it, and each yield waits for a later frame. Most routines record the starting value,
 * turn elapsed time or travelled distance into a progress value between 0 and 1, pass it through
 * the caller's ease function and write a blended value back; the speed-based ones instead add a
 * per-frame step scaled by Time.deltaTime. Most finish by snapping to the target or restoring the
 * start, then call the completion callback when one is given. The class holds no fields, so
 * routines share no state, and several running on one Transform overwrite each other's writes.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
///	Transform Extensions. Used classes are yield methodes.
///	Important to know: Some of these Standart Methods are slighty moddified to use Time.time instead of Time.realtimeSinceStartup and it will resetPosition in the end of the routine instead of throwing a warning
/// </summary>
public static class TransformExtensions  {
    private static float mLerp(float a, float b, float t){
		return (b - a)*(t + a); 
	}
	
	private static Vector3 vLerp(Vector3 a, Vector3 b, float t){
        return new Vector3(mLerp(a.x,b.x,t),mLerp(a.y,b.y,t),mLerp(a.z,b.z,t));
	}

    /// <summary>
    /// Timed with Time.realtimeSinceStartup, so unlike the Time.time routines it keeps moving while
    /// Time.timeScale is 0. Progress stays within 0..1 without clamping because the loop only runs
    /// while now &lt;= endTime; a 2 second move checked 1.5 seconds in passes 0.75 to ease. The
    /// assignment after the loop puts the object exactly on to, since the last frame inside the
    /// loop usually lands short of progress 1.
    /// </summary>
    public static IEnumerator LocalMoveToThroughTime(this Transform t, Vector3 to, float duration, Func<float, float> ease, Action onComplete = null)
    {
        float startTime = Time.realtimeSinceStartup;
        float endTime = startTime + duration;
        Vector3 startingPosition = t.localPosition;

        while (Time.realtimeSinceStartup <= endTime)
        {
            var easePosition = (Time.realtimeSinceStartup - startTime) / duration;
            t.localPosition = Vector3.Lerp(startingPosition, to, ease(easePosition));
            yield return null;
        }
        t.localPosition = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Adds a displacement each frame instead of blending toward a target, with the rate multiplied
    /// by 1 - ease(progress), so with an ease rising from 0 to 1 the motion starts at full speed
    /// and slows to a halt. For example speed (2,0,0), a 0.02 second frame and ease(progress) of
    /// 0.5 move the object 0.02 along x. There is no final snap, so the end position depends on
    /// frame timing.
    /// </summary>
    public static IEnumerator LocalMoveWithSpeedThroughTime(this Transform t, Vector3 speed, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time <= endTime)
        {
            var easePosition = (Time.time - startTime) / duration;
            t.localPosition += speed * Time.deltaTime * (1 - ease(easePosition));

            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Moves by speed units per second of scaled game time, so speed (0,1,0) for a duration of 2
    /// travels about 2 units up; the exact distance depends on frame timing and nothing corrects it
    /// at the end.
    /// </summary>
    public static IEnumerator LocalMoveWithConstantSpeedThroughTime(this Transform t, Vector3 speed, float duration, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time <= endTime)
        {
            t.localPosition += speed * Time.deltaTime;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Drives the blend by distance left rather than by time: currentDistance starts at the full
    /// distance, drops by speed * Time.deltaTime per frame, and progress is the fraction already
    /// covered. For example a distance of 10 at speed 5 with 0.1 second frames drops 0.5 per frame,
    /// so after ten frames currentDistance is 5 and the next frame writes the midpoint. The loop
    /// ends only once currentDistance reaches 0 or below, which needs a positive speed.
    /// </summary>
    public static IEnumerator LocalMoveToWithSpeed(this Transform t, Vector3 to, float speed, Action onComplete)
    {
        Vector3 startingPosition = t.localPosition;
        float startingDistance = Vector3.Distance(startingPosition, to);
        float currentDistance = startingDistance;


        // If the start already equals to, startingDistance is 0 and this loop is skipped, so the
        // division below never sees a zero divisor and the position is simply set.
        while (currentDistance > 0f)
        {
            var easePosition = 1f-(currentDistance / startingDistance);
            t.localPosition = Vector3.Lerp(startingPosition, to, easePosition);
            currentDistance -= speed * Time.deltaTime;
            yield return null;
        }
        t.localPosition = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Visits the points of toArray in order, each leg using the distance-countdown blend of the
    /// single-target overload. onComplete receives the index of each point as it is reached, so a
    /// three-point path calls it with 0, 1 and 2; an empty array moves nothing and never calls it.
    /// </summary>
    public static IEnumerator LocalMoveToWithSpeed(this Transform t, Vector3[] toArray, float speed, Action<int> onComplete)
    {
        int count = toArray.Length;
        int index = 0;

        while (index < count)
        {
            // Re-read per leg, so each leg measures from the point the previous leg snapped to.
            Vector3 startingPosition = t.localPosition;
            float startingDistance = Vector3.Distance(startingPosition, toArray[index]);
            float currentDistance = startingDistance;

            while (currentDistance > 0f)
            {
                var easePosition = 1f - (currentDistance / startingDistance);
                t.localPosition = Vector3.Lerp(startingPosition, toArray[index], easePosition);
                currentDistance -= speed * Time.deltaTime;
                yield return null;
            }

            t.localPosition = toArray[index];

            if (onComplete != null)
                onComplete(index);
            ++index;
        }
    }

    /// <summary>
    /// Runs times out-and-back cycles between the start and to, each easing both halves with the
    /// same ease function.
    /// </summary>
    public static IEnumerator LocalMoveByTypePingPong(this Transform t, Vector3 to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        // Halving makes timeDuration cover one full cycle: times 3 with timeDuration 2 gives three
        // 1 second trips out and three 1 second returns, about 6 seconds in all.
        timeDuration /= 2f;

        int currentTime = 0;
        // Captured once before the loop, so every cycle returns to the same place; times of 0 or
        // less moves nothing but still calls onComplete.
        Vector3 startingPosition = t.localPosition;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = (Time.time - startTime) / timeDuration;
                t.localPosition = Vector3.Lerp(startingPosition, to, ease(easePosition));
                yield return null;
            }
            // Each half ends exactly on its endpoint even when its last frame stopped short of
            // progress 1.
            t.localPosition = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = (Time.time - startTime) / timeDuration;
                t.localPosition = Vector3.Lerp(to, startingPosition, ease(easePosition));
                yield return null;
            }
            t.localPosition = startingPosition;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Jitters around the starting position with a per-axis offset of Random.Range(-intensity,
    /// intensity) times the current multiplier, so the largest offset is intensity squared:
    /// intensity.x 0.5 gives offsets up to 0.25. The start is restored when the time runs out.
    /// </summary>
    public static IEnumerator LocalMoveByTypeShake(this Transform t, Vector3 intensity, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 currentIntensity = intensity;
        Vector3 startingPosition = t.localPosition;

        while (Time.time <= endTime)
        {
            var easePosition = (Time.time - startTime) / duration;
            t.localPosition = new Vector3(startingPosition.x + UnityEngine.Random.Range(-intensity.x, intensity.x) * currentIntensity.x,
                startingPosition.y + UnityEngine.Random.Range(-intensity.y, intensity.y) * currentIntensity.y,
                startingPosition.z + UnityEngine.Random.Range(-intensity.z, intensity.z) * currentIntensity.z);

            // Updated after the position is written, so each frame uses the multiplier from the
            // frame before and the first frame shakes at full intensity; with an ease rising to 1
            // the shake fades to nothing.
            currentIntensity = intensity * (1 - ease(easePosition));
            yield return null;
        }
        t.localPosition = startingPosition;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Moves along a spiral around "to" in the XZ plane; y comes straight from to.y. The angle in
    /// degrees is progress * countCycles * 360 and the radius shrinks from radius to 0. For
    /// example, halfway through with countCycles 2 gives 360 degrees at half the radius. The spiral
    /// point is also blended from the start by ease(progress).
    /// </summary>
    public static IEnumerator LocalMoveInCircleHorizontalThroughTime(this Transform t, Vector3 to, float radius, float countCycles, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        float currentAlpha = 0;
        float currentRadius = radius;
        Vector3 startingPosition = t.localPosition;

        while (Time.time <= endTime)
        {
            var easePosition = (Time.time - startTime) / duration;
            // With the angle at 0 on the first frame the spiral point is to + (0, 0, radius); sine
            // drives x and cosine drives z, so the point sweeps from +z toward +x as the angle
            // grows.
            t.localPosition = Vector3.Lerp(startingPosition, new Vector3(to.x + currentRadius * Mathf.Sin(currentAlpha * Mathf.Deg2Rad), //x (degree to radians)
                    to.y, //y - no changes
                    to.z + currentRadius * Mathf.Cos(currentAlpha * Mathf.Deg2Rad)), //z (degree to radians)
                ease(easePosition));

            // Radius and angle change after the write, so each frame draws the spiral point for
            // the previous frame's progress; the assignment after the loop lands exactly on to,
            // the spiral's centre.
            currentRadius = radius * (1 - easePosition);
            currentAlpha = easePosition * countCycles * 360;

            yield return null;
        }
        t.localPosition = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Blends from the start toward a moving target that lies distance away on the horizontal plane
    /// in the given direction, where 0 degrees points along +z and 90 along +x. The target's height
    /// offset is distance * sin(heightAlpha) with heightAlpha going from 0 to 180, so distance 4
    /// and direction 90 aim 4 units along x with the target 4 units up at the midpoint and back
    /// level at the end. There is no final snap.
    /// </summary>
    public static IEnumerator LocalMoveInArcVerticalThroughTime(this Transform t, float distance, float directionInAngle, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        float heightAlpha = 0;
        Vector3 startingPosition = t.localPosition;

        while (Time.time <= endTime)
        {
            var easePosition = (Time.time - startTime) / duration;
            t.localPosition = Vector3.Lerp(startingPosition, new Vector3(startingPosition.x + distance * Mathf.Sin(directionInAngle * Mathf.Deg2Rad), //direction x
                startingPosition.y + distance * Mathf.Sin(heightAlpha * Mathf.Deg2Rad), //height
                startingPosition.z + distance * Mathf.Cos(directionInAngle * Mathf.Deg2Rad)), //direction z
                ease(easePosition));

            heightAlpha = 180 * easePosition;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    //GLOBAL ROUTINE MOVE:
    public static IEnumerator MoveToThroughTime(this Transform t, Vector3 to, float duration, Func<float, float> ease, Action onComplete = null)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 startingPosition = t.position;

        while (Time.time <= endTime)
        {
            // Clamping keeps the ease input within 0..1.
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.position = Vector3.Lerp(startingPosition, to, ease(easePosition));
            yield return null;
        }
        t.position = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Blends only y toward the given value in world space.
    /// </summary>
    public static IEnumerator MoveToYThroughTime(this Transform t, float y, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        float startingY = t.position.y;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            // x and z are read live each frame, so movement on those axes from other code is kept.
            // With no assignment after the loop, y ends at the last in-loop value, which is the
            // target only if ease reached 1 there.
            t.position = new Vector3(t.position.x, Mathf.Lerp(startingY, y, ease(easePosition)), t.position.z);
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space decaying-speed move; with a linear ease the total is about half of speed *
    /// duration, since the rate falls evenly from full to zero.
    /// </summary>
    public static IEnumerator MoveWithSpeedThroughTime(this Transform t, Vector3 speed, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.position += speed * Time.deltaTime * (1 - ease(easePosition));

            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Adds speed * Time.deltaTime to the world position each frame; while Time.timeScale is 0,
    /// deltaTime is 0 and Time.time stops, so the move pauses.
    /// </summary>
    public static IEnumerator MoveWithConstantSpeedThroughTime(this Transform t, Vector3 speed, float duration, Action onComplete)
    {
        float endTime = Time.time + duration;

        while (Time.time <= endTime)
        {
            t.position += speed * Time.deltaTime;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }
    /// <summary>
    /// Unlike the local overload this one passes the covered fraction through ease, so speed sets
    /// the total time at distance / speed while ease shapes the motion within it: distance 6 at
    /// speed 3 takes about 2 seconds whatever the ease.
    /// </summary>
    public static IEnumerator MoveToWithSpeed(this Transform t, Vector3 to, float speed, Func<float, float> ease, Action onComplete)
    {
        Vector3 startingPosition = t.position;
        float startingDistance = Vector3.Distance(startingPosition, to);
        float currentDistance = startingDistance;

        while (currentDistance > 0f)
        {
            var easePosition = Mathf.Clamp01(1f - (currentDistance / startingDistance));
            t.position = Vector3.Lerp(startingPosition, to, ease(easePosition));
            currentDistance -= speed * Time.deltaTime;
            yield return null;
        }
        t.position = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Each leg takes about its own distance / speed seconds, so legs of 2 and 8 units at speed 4
    /// take about 0.5 and 2 seconds; onComplete gets each index as its point is reached, and an
    /// empty array does nothing.
    /// </summary>
    public static IEnumerator MoveToWithSpeed(this Transform t, float speed, Vector3[] toArray, Func<float, float> ease, Action<int> onComplete)
    {
        int count = toArray.Length;
        int index = 0;

        while (index < count)
        {
            Vector3 startingPosition = t.position;
            float startingDistance = Vector3.Distance(startingPosition, toArray[index]);
            float currentDistance = startingDistance;

            while (currentDistance > 0f)
            {
                var easePosition = Mathf.Clamp01(1f - (currentDistance / startingDistance));
                t.position = Vector3.Lerp(startingPosition, toArray[index], ease(easePosition));
                currentDistance -= speed * Time.deltaTime;
                yield return null;
            }

            t.position = toArray[index];

            if (onComplete != null)
                onComplete(index);
            ++index;
        }
    }

    /// <summary>
    /// World-space out-and-back; the start is the world position when the routine first runs, and
    /// it is restored after each cycle.
    /// </summary>
    public static IEnumerator MoveByTypePingPong(this Transform t, Vector3 to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Vector3 startingPosition = t.position;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.position = Vector3.Lerp(startingPosition, to, ease(easePosition));
                yield return null;
            }
            t.position = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.position = Vector3.Lerp(to, startingPosition, ease(easePosition));
                yield return null;
            }
            t.position = startingPosition;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space shake around the starting position; writing that position back at the end also
    /// cancels any movement applied elsewhere during the shake.
    /// </summary>
    public static IEnumerator MoveByTypeShake(this Transform t, Vector3 intensity, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 currentIntensity = intensity;
        Vector3 startingPosition = t.position;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.position = new Vector3(startingPosition.x + UnityEngine.Random.Range(-intensity.x, intensity.x) * currentIntensity.x,
                startingPosition.y + UnityEngine.Random.Range(-intensity.y, intensity.y) * currentIntensity.y,
                startingPosition.z + UnityEngine.Random.Range(-intensity.z, intensity.z) * currentIntensity.z);

            currentIntensity = intensity * (1 - ease(easePosition));
            yield return null;
        }
        t.position = startingPosition;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space copy of the horizontal spiral: the angle reaches countCycles * 360 degrees as
    /// the radius shrinks to 0, and the move ends exactly on to.
    /// </summary>
    public static IEnumerator MoveInCircleHorizontalThroughTime(this Transform t, Vector3 to, float radius, float countCycles, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        float currentAlpha = 0;
        float currentRadius = radius;
        Vector3 startingPosition = t.position;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.position = Vector3.Lerp(startingPosition, new Vector3(to.x + currentRadius * Mathf.Sin(currentAlpha*Mathf.Deg2Rad), //x (degree to radians)
                    to.y, //y - no changes
                    to.z + currentRadius * Mathf.Cos(currentAlpha*Mathf.Deg2Rad)), //z (degree to radians)
                ease(easePosition));

            currentRadius = radius * (1 - easePosition);
            currentAlpha = easePosition * countCycles * 360;

            yield return null;
        }
        t.position = to;

        if (onComplete != null)
            onComplete();
    }

    //LOCAL ROUTINE ROTATE
    public static IEnumerator LocalRotateToThroughTime(this Transform t, Vector3 to, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 startingRotation = t.localEulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localEulerAngles = Vector3.Lerp(startingRotation, to, ease(easePosition));
            yield return null;
        }
        t.localEulerAngles = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Quaternion.Slerp takes the shorter arc between the two orientations, so this overload does
    /// not wind the long way as the Euler one can.
    /// </summary>
    public static IEnumerator LocalRotateToThroughTime(this Transform t, Quaternion to, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Quaternion startingRotation = t.localRotation;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localRotation = Quaternion.Slerp(startingRotation, to, ease(easePosition));
            yield return null;
        }
        t.localRotation = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Spins by angular speed in degrees per second, scaled by 1 - ease(progress) so the spin slows
    /// as ease rises; y speed 90 with a linear ease over 2 seconds turns about 90 degrees.
    /// </summary>
    public static IEnumerator LocalRotateWithSpeedThroughTime(this Transform t, Vector3 speed, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 angles = t.localEulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            // Adds angular speed in degrees per second to the angles kept here, not to those read
            // back, which Unity gives in another form past 90 degrees on x.
            t.localEulerAngles = angles += speed * Time.deltaTime * (1 - ease(easePosition));

            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Turns at a constant rate for about speed * duration degrees in total, so speed (0,45,0) for
    /// 4 seconds gives roughly 180 degrees about y; angles accumulate in a local copy, as in the
    /// eased version.
    /// </summary>
    public static IEnumerator LocalRotateWithConstantSpeedThroughTime(this Transform t, Vector3 speed, float duration, Action onComplete)
    {
        float endTime = Time.time + duration;
        Vector3 angles = t.localEulerAngles;

        while (Time.time <= endTime)
        {
            t.localEulerAngles = angles += speed * Time.deltaTime;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Sets the local Euler angles to amount * ease(progress) outright, not relative to the
    /// starting rotation, so the result does not depend on where the object was turned before, and
    /// it ends at exactly amount.
    /// </summary>
    public static IEnumerator LocalRotateAmountThroughTime(this Transform t, Vector3 amount, float duration, Func<float, float> ease, Action onComplete)
    {
        // Real-time clock, so the rotation runs while Time.timeScale is 0.
        float startTime = Time.realtimeSinceStartup;
        float endTime = startTime + duration;

        while (Time.realtimeSinceStartup <= endTime)
        {
            var easePosition = (Time.realtimeSinceStartup - startTime) / duration;
            t.localEulerAngles = amount  * ease(easePosition);
            // Waits for the end of the current frame rather than for the next frame.
            yield return new WaitForEndOfFrame();
        }
        t.localEulerAngles = amount;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Euler out-and-back; both halves follow the component-wise Euler path, starting from the
    /// 0..360 reading of the local angles.
    /// </summary>
    public static IEnumerator LocalRotateByTypePingPong(this Transform t, Vector3 to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Vector3 startingRotation = t.localEulerAngles;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localEulerAngles = Vector3.Lerp(startingRotation, to, ease(easePosition));
                yield return null;
            }
            t.localEulerAngles = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localEulerAngles = Vector3.Lerp(to, startingRotation, ease(easePosition));
                yield return null;
            }
            t.localEulerAngles = startingRotation;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Quaternion out-and-back with Slerp on each half; snapping at each half makes every cycle
    /// start from the exact orientations.
    /// </summary>
    public static IEnumerator LocalRotateByTypePingPong(this Transform t, Quaternion to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Quaternion startingRotation = t.localRotation;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localRotation = Quaternion.Slerp(startingRotation, to, ease(easePosition));
                yield return null;
            }
            t.localRotation = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localRotation = Quaternion.Slerp(to, startingRotation, ease(easePosition));
                yield return null;
            }
            t.localRotation = startingRotation;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Rotation shake with random Euler offsets in degrees around the start, using the
    /// squared-intensity rule of the position shake, so intensity.z 10 allows up to 100 degrees of
    /// roll on the first frame.
    /// </summary>
    public static IEnumerator LocalRotateByTypeShake(this Transform t, Vector3 intensity, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 currentIntensity = intensity;
        Vector3 startingRotation = t.localEulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localRotation = Quaternion.Euler(startingRotation.x + UnityEngine.Random.Range(-intensity.x, intensity.x) * currentIntensity.x,
                startingRotation.y + UnityEngine.Random.Range(-intensity.y, intensity.y) * currentIntensity.y,
                startingRotation.z + UnityEngine.Random.Range(-intensity.z, intensity.z) * currentIntensity.z);

            currentIntensity = intensity * (1 - ease(easePosition));
            yield return null;
        }
        // Rebuilds the start from the saved Euler angles to restore the original orientation.
        t.localRotation = Quaternion.Euler(startingRotation);

        if (onComplete != null)
            onComplete();
    }

    //GLOBAL ROUTINE ROTATE
    public static IEnumerator RotateToThroughTime(this Transform t, Vector3 to, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 startingRotation = t.eulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.eulerAngles = Vector3.Lerp(startingRotation, to, ease(easePosition));
            yield return null;
        }
        t.eulerAngles = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space Slerp toward to, ending exactly on it.
    /// </summary>
    public static IEnumerator RotateToThroughTime(this Transform t, Quaternion to, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Quaternion startingRotation = t.rotation;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.rotation = Quaternion.Slerp(startingRotation, to, ease(easePosition));
            yield return null;
        }
        t.rotation = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space decaying spin; angles accumulate in a local copy rather than being read back
    /// from eulerAngles each frame.
    /// </summary>
    public static IEnumerator RotateWithSpeedThroughTime(this Transform t, Vector3 speed, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 angles = t.eulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.eulerAngles = angles += speed * Time.deltaTime * (1 - ease(easePosition));

            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Constant world spin of about speed * duration degrees.
    /// </summary>
    public static IEnumerator RotateWithConstantSpeedThroughTime(this Transform t, Vector3 speed, float duration, Action onComplete)
    {
        float endTime = Time.time + duration;
        Vector3 angles = t.eulerAngles;

        while (Time.time <= endTime)
        {
            t.eulerAngles = angles += speed * Time.deltaTime;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space Euler out-and-back, restoring the starting world angles after each cycle.
    /// </summary>
    public static IEnumerator RotateByTypePingPong(this Transform t, Vector3 to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Vector3 startingRotation = t.eulerAngles;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.eulerAngles = Vector3.Lerp(startingRotation, to, ease(easePosition));
                yield return null;
            }
            t.eulerAngles = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.eulerAngles = Vector3.Lerp(to, startingRotation, ease(easePosition));
                yield return null;
            }
            t.eulerAngles = startingRotation;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// World-space Quaternion out-and-back with Slerp on each half.
    /// </summary>
    public static IEnumerator RotateByTypePingPong(this Transform t, Quaternion to, int times, float timeDuration, Func<float, float> ease, Action onComplete)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Quaternion startingRotation = t.rotation;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.rotation = Quaternion.Slerp(startingRotation, to, ease(easePosition));
                yield return null;
            }
            t.rotation = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.rotation = Quaternion.Slerp(to, startingRotation, ease(easePosition));
                yield return null;
            }
            t.rotation = startingRotation;
            currentTime++;
        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Writes eulerAngles directly rather than through a Quaternion; the final write restores the
    /// world Euler reading taken at the start.
    /// </summary>
    public static IEnumerator RotateByTypeShake(this Transform t, Vector3 intensity, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 currentIntensity = intensity;
        Vector3 startingRotation = t.eulerAngles;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.eulerAngles = new Vector3(startingRotation.x + UnityEngine.Random.Range(-intensity.x, intensity.x) * currentIntensity.x,
                startingRotation.y + UnityEngine.Random.Range(-intensity.y, intensity.y) * currentIntensity.y,
                startingRotation.z + UnityEngine.Random.Range(-intensity.z, intensity.z) * currentIntensity.z);

            currentIntensity = intensity * (1 - ease(easePosition));
            yield return null;
        }
        t.eulerAngles = startingRotation;

        if (onComplete != null)
            onComplete();
    }

    //GLOBAL ROUTINE SCALE
    public static IEnumerator ScaleToThroughTime(this Transform t, Vector3 to, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 startingScale = t.localScale;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localScale = Vector3.Lerp(startingScale, to, ease(easePosition));
            yield return null;
        }
        t.localScale = to;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Grows scale by speed per second, damped by 1 - ease(progress); a linear ease with speed
    /// (1,1,1) over 2 seconds adds about 1 to each axis.
    /// </summary>
    public static IEnumerator ScaleWithSpeedThroughTime(this Transform t, Vector3 speed, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localScale += speed * Time.deltaTime * (1 - ease(easePosition));

            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Constant change of about speed * duration per axis; a negative speed shrinks.
    /// </summary>
    public static IEnumerator ScaleWithConstantSpeedThroughTime(this Transform t, Vector3 speed, float duration, Action onComplete)
    {
        float endTime = Time.time + duration;

        while (Time.time <= endTime)
        {
            t.localScale += speed * Time.deltaTime;
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Scale out-and-back; times 2 with timeDuration 1 gives four half-second legs, and onComplete
    /// may be left out.
    /// </summary>
    public static IEnumerator ScaleByTypePingPong(this Transform t, Vector3 to, int times, float timeDuration, Func<float, float> ease, Action onComplete = null)
    {
        timeDuration /= 2;

        int currentTime = 0;
        Vector3 startingScale = t.localScale;

        while (currentTime < times)
        {
            float startTime = Time.time;
            float endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localScale = Vector3.Lerp(startingScale, to, ease(easePosition));
                yield return null;
            }
            t.localScale = to;

            startTime = Time.time;
            endTime = startTime + timeDuration;

            while (Time.time <= endTime)
            {
                var easePosition = Mathf.Clamp01((Time.time - startTime) / timeDuration);
                t.localScale = Vector3.Lerp(to, startingScale, ease(easePosition));
                yield return null;
            }
            t.localScale = startingScale;
            currentTime++;

        }
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Jitters each axis of scale around the start by the squared-intensity rule, so intensity
    /// (0.2,0.2,0.2) varies each axis by at most 0.04 on the first frame; the start is restored at
    /// the end.
    /// </summary>
    public static IEnumerator ScaleByTypeShake(this Transform t, Vector3 intensity, float duration, Func<float, float> ease, Action onComplete)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;
        Vector3 currentIntensity = intensity;
        Vector3 startingScale = t.localScale;

        while (Time.time <= endTime)
        {
            var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
            t.localScale = new Vector3(startingScale.x + UnityEngine.Random.Range(-intensity.x, intensity.x) * currentIntensity.x,
                startingScale.y + UnityEngine.Random.Range(-intensity.y, intensity.y) * currentIntensity.y,
                startingScale.z + UnityEngine.Random.Range(-intensity.z, intensity.z) * currentIntensity.z);

            currentIntensity = intensity * (1 - ease(easePosition));
            yield return null;
        }
        t.localScale = startingScale;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Sets world position to the origin and world rotation to identity; scale is set locally, so
    /// under a scaled parent the world scale is the parent's, not 1.
    /// </summary>
    public static void ResetTransform(this Transform t)
    {
        t.position = Vector3.zero;
        t.rotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// Same reset relative to the parent; with no parent it matches the world reset.
    /// </summary>
    public static void ResetLocalTransform(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// Copies the three local values of to; the two end up in the same world pose only when their
    /// parents share a world transform, as world values are not copied.
    /// </summary>
    public static void SetLocalTransform(this Transform t, Transform to)
    {
        t.localPosition = to.localPosition;
        t.localRotation = to.localRotation;
        t.localScale = to.localScale;
    }
}
