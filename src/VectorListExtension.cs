/*
 * List helpers for polylines. merge thins out points closer than a squared distance while keeping
 * both ends. offset returns a copy shifted sideways along each segment's perpR direction. extend
 * lengthens the first and last segments in place.
 */
using System.Collections.Generic;
using UnityEngine;


public static class VectorListExtension
{
    public static List<Vector3> merge(this List<Vector3> points, float mergeDistanceSqr )
    {
        List<Vector3> result = new List<Vector3>();
        
        // An empty list throws here, so callers need at least one point.
        Vector3 lastMergedPoint = points[0];
        result.Add( lastMergedPoint );
        
        // Interior points are compared with the last kept point, not with their neighbour, so a
        // run of small steps is dropped until it adds up past the limit.
        for( int i = 1; i  < points.Count - 1; i++ )
        {
            Vector3 point = points[i];
            if( VectorExtension.sqrDistance( lastMergedPoint, point ) > mergeDistanceSqr )
            {
                lastMergedPoint = point;
                result.Add( point );
            }
        }
        
        // Example with mergeDistanceSqr 4: (0,0),(1,0),(5,0),(5.5,0) keeps (5,0); the end point's
        // squared distance 0.25 is not above 4, so it overwrites (5,0), giving (0,0),(5.5,0).
        if( points.Count > 1 && ( result.Count <= 1 || VectorExtension.sqrDistance( result.last(), points.last() ) > mergeDistanceSqr ) )
        {
            result.Add( points.last() );
        }
        else
        {
            result[result.Count - 1] = points.last();
        }
        
        return result;
    }

    public static List<Vector2> merge(this List<Vector2> points, float mergeDistanceSqr )
    {
        List<Vector2> result = new List<Vector2>();
        
        Vector2 lastMergedPoint = points[0];
        result.Add( lastMergedPoint );
        
        for( int i = 1; i  < points.Count - 1; i++ )
        {
            Vector2 point = points[i];
            if( VectorExtension.sqrDistance( lastMergedPoint, point ) > mergeDistanceSqr )
            {
                lastMergedPoint = point;
                result.Add( point );
            }
        }
        
        // If only the first point was kept, the end point is appended rather than overwriting the
        // start; a one-point list keeps just that point.
        if( points.Count > 1 && ( result.Count <= 1 || VectorExtension.sqrDistance( result.last(), points.last() ) > mergeDistanceSqr ) )
        {
            result.Add( points.last() );
        }
        else
        {
            result[result.Count - 1] = points.last();
        }
        
        return result;
    }

    public static List<Vector2> offset(this List<Vector2> points, float offsetRight )
    {

        if(points.Count <= 1) {
            return new List<Vector2>( points );
        }
        List<Vector2> result = new List<Vector2>();

        result.Add( points[0] + (points[1] - points[0]).normalized.perpR() * offsetRight );

        for( int i = 1; i  < points.Count-1; i++ )
        {
            Vector2 point = points[i];

            // Each interior point is shifted for both adjacent segments and the midpoint of the
            // two is kept; a repeated point gives a zero direction, which Unity normalizes to
            // zero, so that side adds no shift.
            Vector2 offsetPoint = point + (point - points[i-1]).normalized.perpR() * offsetRight;
            Vector2 offsetPoint2 = point + (points[i+1] - point).normalized.perpR() * offsetRight;
            
            result.Add( offsetPoint.center(offsetPoint2) );
        }

        int lastIndex = points.Count - 1;

        result.Add( points[lastIndex] + (points[lastIndex] - points[lastIndex-1]).normalized.perpR() * offsetRight );
        

        return result;
    }

    public static void extend(this List<Vector2> points, float extendBy )
    {

        if(points.Count <= 1) {
            return;
        }

        // Example with extendBy 2: (0,0),(10,0) becomes (-2,0),(12,0); only the two end points
        // move.
        points[0] = points[0] + (points[0] - points[1]).normalized * extendBy;

        int lastIndex = points.Count - 1;

        points[lastIndex] = points[lastIndex] + (points[lastIndex] - points[lastIndex-1]).normalized * extendBy;
        
        return;
    }
    
    
    
    
}
