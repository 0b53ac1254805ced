/*
 * Orders GA_Event items before all other types and, within the same group, newer AddTime first.
 */
using System;
using System.Collections.Generic;

internal sealed class SubmitItemComparer : IComparer<GA_Submit.Item>
{
    public int Compare(GA_Submit.Item a, GA_Submit.Item b)
    {
        if (a.Type != GA_Submit.CategoryType.GA_Event && b.Type == GA_Submit.CategoryType.GA_Event)
        {
            return 1;
        }
        if (b.Type != GA_Submit.CategoryType.GA_Event && a.Type == GA_Submit.CategoryType.GA_Event)
        {
            return -1;
        }

        float num = a.AddTime;
        float num2 = b.AddTime;

        // Times sort in descending order: a at 5 and b at 3 returns -1, so a sorts first, and
        // equal times return 0.
        return (num >= num2) ? ((num == num2) ? 0 : -1) : 1;
    }
}
