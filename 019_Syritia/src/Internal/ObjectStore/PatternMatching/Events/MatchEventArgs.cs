/*
 * Carries a retrieval query together with the objects it matched. Two instances are equal when
 * their runtime types and queries are equal and their element arrays have the same length and hold
 * the same object references at every position. The hash code is the query's hash plus the sum of
 * the element hashes. It is computed on the first call and cached, with -1 meaning not yet
 * computed. Altering the array returned by Elements after that first call leaves the cached value
 * stale.
 */
using System;
namespace Syritia.Internal.ObjectStore.PatternMatching.Events
{
	using encoway.pmcaf.PatternMatcher;
	using Syritia.ObjectStore.Model;

	public class MatchEventArgs {
		IObject[] elements;
		IRetrievalQuery query;
		private int hashCode = -1;

		public MatchEventArgs(IRetrievalQuery query, IObject[] elems) {
			this.query = query;
			this.elements = elems;
		}

		public IRetrievalQuery Query 
		{
			get 
			{ 
				return query; 
			}
		}

		public IObject[] Elements 
		{
			get 
			{ 
				return elements; 
			}
		}


		/// <summary>
		/// Returns the element at the index position
		/// </summary>
		public IObject this[int index] 
		{
			get 
			{
				if (index<0 || index>=elements.GetLength(0))
				{
					throw new IndexOutOfRangeException("Guid index out of range");
				}
				return elements[index];
			}
		}

		override public string ToString() 
		{
			return "Match for " + query.ToString();
		}

		override public bool Equals(object o) 
		{
			if (!o.GetType().Equals(GetType())) 
			{
				return false;
			}

			MatchEventArgs otherArgs = (MatchEventArgs)o;
			if (!otherArgs.query.Equals(query)) 
			{
				return false;
			}
			if (otherArgs.elements.Length!=elements.Length) 
			{
				return false;
			}
			for(int i=0; i<otherArgs.elements.Length; i++) 
			{
				if (elements[i]!=otherArgs.Elements[i])	
				{
					return false;
				}
			}
			return true;
		}

		override public int GetHashCode() 
		{
			if (hashCode==-1) 
			{
				// cache calculation
				hashCode = query.GetHashCode();
				foreach(IObject o in elements) 
				{
					hashCode += o.GetHashCode();
				}
			}
			return hashCode;
		}
	}
}
