/*
 * Sorts in descending order by swapping the arguments passed to a case-insensitive comparer.
 */
using System;
using System.Collections;
namespace SYRELIN.Utilities
{
	public class ReverseComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y) 
		{
			return (new CaseInsensitiveComparer()).Compare(y, x);
		}
	}
}
