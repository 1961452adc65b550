/*
 * Turns a textual right expression into a tree of IAccessExpression objects. GetTokens splits the
 * text into names, parentheses and the case-sensitive operators AND and OR. ParseExpression then
 * builds AndExpression and OrExpression nodes strictly left to right with no operator precedence,
 * and parentheses are the only way to group. Each name becomes an ExternalRightExpression if the
 * static ComponentFramework knows it, or a RoleExpression otherwise. That property is shared by
 * all callers and must be set before any non-blank expression is parsed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	public sealed class RightExpressionParser
	{
		static ISyritiaComponentFramework cf;

		RightExpressionParser()
		{
		}


		public static ISyritiaComponentFramework ComponentFramework
		{
			get
			{
				return cf;
			}
			set
			{
				cf = value;
			}
		}

		public static IAccessExpression ParseExpression(string expression)
		{
			if ( expression == null )
			{
				throw new ArgumentNullException("expression");
			}

			// A blank or all-space expression grants the right unconditionally.
			if ( expression.Trim().Length == 0 )
			{
				return new TrueExpression();
			}
			else
			{
				return ParseExpression(GetTokens(expression));
			}
		}

		internal static IAccessExpression ParseExpression(IList<string> tokens)
		{
			// A lone token must be a name; a lone operator or brace is rejected.
			if ( tokens.Count == 1 )
			{
				string s = tokens[0];
				if ( (s == "(") || (s == ")") || (s == "OR") || (s == "AND") )
				{
					throw new ArgumentException("Parsed expression with only one operator!");
				}
				else
				{
					return CreateSingleExpression(s);
				}
			}

			// "(A OR B)" is unwrapped here, but "(A) AND (B)" is not, because its first brace
			// closes before the end.
			if ( IsEmbracedExpression(tokens) )
			{
				return ParseExpression(GetSubList(tokens, 1, tokens.Count - 2));
			}

			// The stack never holds more than one builder, because each push either follows a pop
			// or happens on an empty stack.
			Stack<ExpressionBuilder> stack = new Stack<ExpressionBuilder>();
			Token curToken = Token.None;
			IList<IAccessExpression> currexprs = new List<IAccessExpression>();
			// Example: [A, OR, B, AND, C] gives an OR builder holding A and B. The switch to AND
			// wraps that builder as the first child of a new AND builder, which then takes C, so
			// the result is AND(OR(A,B),C).
			for ( int i = 0; i < tokens.Count; i++ )
			{
				string val = tokens[i];
				if ( val == "(" )
				{
					// The group inside the braces is parsed recursively, and i jumps to the
					// closing brace so the loop continues after it.
					int closingId = FindClosingBraceIndex(tokens, i + 1);
					IAccessExpression sub = ParseExpression(GetSubList(tokens, i + 1, closingId - 1));
					if ( stack.Count == 0 )
					{
						currexprs.Add(sub);
					}
					else
					{
						stack.Peek().Expressions.Add(sub);
					}
					i = closingId;
				}
				else if ( val == "OR" )
				{
					// Dispatched based on token as Or has same associativety
					if ( curToken != Token.Or )
					{
						// A change of operator closes the current builder into one expression,
						// which becomes the first operand of the new operator, together with any
						// groups parsed before the first builder existed.
						ExpressionBuilder eb1 = new ExpressionBuilder();
						eb1.Token = Token.Or;
						if ( stack.Count > 0 )
						{
							eb1.Expressions.Add(CreateExpression(stack.Pop()));
						}
						foreach ( IAccessExpression ex in currexprs )
						{
							eb1.Expressions.Add(ex);
						}
						currexprs.Clear();
						curToken = Token.Or;
						stack.Push(eb1);
					}
					else
					{
						// With the same operator repeated, the next operand (a name or a whole
						// braced group) is parsed and appended, and i skips its tokens.
						IList<string> toks1 = GetSubList(tokens, i + 1, GetEndOfExpressionIndex(tokens, i + 1));
						stack.Peek().Expressions.Add(ParseExpression(toks1));
						i += toks1.Count;
					}
				}
				else if ( val == "AND" )
				{
					// Dispatched based on token as AND has same associativety
					if ( curToken != Token.And )
					{
						ExpressionBuilder eb2 = new ExpressionBuilder();
						eb2.Token = Token.And;
						if ( stack.Count > 0 )
						{
							eb2.Expressions.Add(CreateExpression(stack.Pop()));
						}
						foreach ( IAccessExpression ex in currexprs )
						{
							eb2.Expressions.Add(ex);
						}
						currexprs.Clear();
						curToken = Token.And;
						stack.Push(eb2);
					}
					else
					{
						// Same as the OR case: the next operand is appended and its tokens are
						// skipped.
						IList<string> toks2 = GetSubList(tokens, i + 1, GetEndOfExpressionIndex(tokens, i + 1));
						stack.Peek().Expressions.Add(ParseExpression(toks2));
						i += toks2.Count;
					}
				}
				else
				{
					IAccessExpression expr = CreateSingleExpression(val);
					if ( stack.Count == 0 )
					{
						ExpressionBuilder eb = new ExpressionBuilder();
						// The token after a leading name must be AND or OR, otherwise GetToken
						// throws.
						if ( i < tokens.Count - 1 )
						{
							eb.Token = GetToken(tokens[i + 1]);
						}
						eb.Expressions.Add(expr);
						curToken = eb.Token;
						stack.Push(eb);
					}
					else
					{
						stack.Peek().Expressions.Add(expr);
					}
				}
			}
			// Process remaining buffered expressions
			ExpressionBuilder buffer;
			IAccessExpression fcur = null;
			// Wraps whatever builder is left into the final AND or OR node.
			while ( stack.Count > 0 )
			{
				buffer = stack.Pop();
				if ( fcur != null )
				{
					buffer.Expressions.Add(fcur);
				}
				fcur = CreateExpression(buffer);
			}
			return fcur;
		}

		static IAccessExpression CreateSingleExpression(string tok0)
		{
			// Component names are checked before role names, so a name known to the framework is
			// never treated as a role.
			if ( (tok0 == "(") || (tok0 == ")") || (tok0 == "AND") || (tok0 == "OR") )
			{
				throw new ArgumentException ("Wrong token " + tok0 + " in expression!");
			}
			else if ( IsComponentName(tok0) )
			{
				return CreateExternalRightExpression(tok0);
			}
			else
			{
				return new RoleExpression(tok0);
			}
		}

		static IAccessExpression CreateExternalRightExpression(string s)
		{
			if ( cf == null )
			{
				throw new InvalidOperationException("External check component in role expression with no ComponentFramework reference set in Expression parser.");
			}
			// A component that exists but does not implement IAuthorizationRuleCheck is reported
			// as a configuration error.
			IAuthorizationRuleCheck auth = cf.GetComponent(s) as IAuthorizationRuleCheck;
			if ( auth == null )
			{
				throw new System.Configuration.ConfigurationErrorsException("Unknown check component referenced in role expression: " + s);
			}
			return new ExternalRightExpression(auth);
		}

		static bool IsEmbracedExpression(IList<string> tokens)
		{
			if ( (tokens[0] == "(") && (tokens[tokens.Count - 1] == ")") )
			{
				int cnt = 0;

				// The depth inside the outer pair must never drop below zero, which means the
				// first brace closes only at the last token.
				for ( int i = 1; i < tokens.Count - 1; i++ )
				{
					if ( tokens[i] == "(" )
					{
						cnt++;
					}
					else if ( tokens[i] == ")" )
					{
						cnt--;
						if ( cnt < 0 )
						{
							return false;
						}
					}
				}

				return true;
			}
			return false;
		}

		static IAccessExpression CreateExpression(ExpressionBuilder eb)
		{
			// A builder still at Token.None cannot be turned into a node.
			if ( eb.Token == Token.Or )
			{
				return new OrExpression(eb.Expressions);
			}
			else if ( eb.Token == Token.And )
			{
				return new AndExpression(eb.Expressions);
			}
			throw new ArgumentException("ExpressionBuilder has no token definition!");
		}

		static int GetEndOfExpressionIndex(IList<string> tokens, int start)
		{
			string tok0 = tokens[start];
			if ( (tok0 == "OR") || (tok0 == "AND") || (tok0 == ")") )
			{
				throw new ArgumentException("First Expression token is an oprator or ')' !");
			}
			// For a braced group the end index is its matching closing brace, so the braces are
			// included and later stripped.
			if ( tok0 == "(" )
			{
				return FindClosingBraceIndex(tokens, start + 1);
			}
			else
			{
				return start;
			}
		}

		static int FindClosingBraceIndex(IList<string> tokens, int p)
		{
			// p points just past an opening brace; nested pairs raise open, so only the brace at
			// depth zero matches.
			int open = 0;
			for ( int i = p; i < tokens.Count; i++ )
			{
				if ( tokens[i] == "(" )
				{
					open++;
				}
				else if ( tokens[i] == ")" )
				{
					if ( open == 0 )
					{
						return i;
					}
					open--;
				}
			}
			throw new ArgumentException("No closing brace in token list!");
		}

		static IList<string> GetSubList(IList<string> toks, int start, int end)
		{
			// Both start and end are inclusive.
			IList<string> sub = new List<string>(end - start + 1);
			for ( int i = start; i <= end; i++ )
			{
				sub.Add(toks[i]);
			}
			return sub;
		}

		/// <summary>
		/// Collects the operands for a single operator while a chain is being parsed.
		/// </summary>
		internal class ExpressionBuilder
		{
			List<IAccessExpression> exprs = new List<IAccessExpression>();

			Token token;

			internal Token Token
			{
				get
				{
					return token;
				}
				set
				{
					token = value;
				}
			}

			public List<IAccessExpression> Expressions
			{
				get
				{
					return exprs;
				}
				set
				{
					exprs = value;
				}
			}
		}

		internal enum Token
		{
			Or,
			And,
			None
		}

		static Token GetToken(string tok)
		{
			if ( tok == "AND" )
			{
				return Token.And;
			}
			if ( tok == "OR" )
			{
				return Token.Or;
			}
			throw new ArgumentException(tok + " is not a token!");
		}

		public static IList<string> GetTokens(string expression)
		{
			if ( expression == null )
			{
				throw new ArgumentNullException("expression");
			}
			List<string> tokens = new List<string>();

			// Example: "Admin AND(Guest OR Dev)" yields [Admin, AND, (, Guest, OR, Dev, )];
			// leading spaces before a name are skipped.
			bool encounteredSpace = false;
			StringBuilder cur = new StringBuilder("");
			for ( int i = 0; i < expression.Length; i++ )
			{
				string delim;
				if ( IsDelimiter(expression, ref i, out delim) )
				{
					if ( cur.Length > 0 )
					{
						tokens.Add(cur.ToString());
					}
					tokens.Add(delim);
					encounteredSpace = false;
					cur.Length = 0;
				}
				else
				{
					if ( expression[i] == ' ' )
					{
						if ( cur.Length > 0 )
						{
							encounteredSpace = true;
						}
					}
					else
					{
						// The space flag resets only at a delimiter, so "Admin User" is rejected
						// as a name containing a space.
						if ( encounteredSpace )
						{
							throw new ArgumentException("Expression contained space in role name!");
						}
						cur.Append(expression[i]);
					}
				}
			}
			if ( cur.Length > 0 )
			{
				tokens.Add(cur.ToString());
			}
			return tokens;
		}

		static bool IsDelimiter(string str, ref int index, out string delimiter)
		{
			if ( (str[index] == '(') || (str[index] == ')') )
			{
				delimiter = str[index].ToString();
				return true;
			}

			// Operators count only between boundaries, so "ORACLE" stays a name. index is moved to
			// the operator's last character so the caller's i++ lands after it.
			if ( (index < (str.Length - 1)) && (str.Substring(index, 2) == "OR") && IsOperatorBoundary(str, index - 1) && IsOperatorBoundary(str, index + 2) )
			{
				delimiter = "OR";
				index = index + 1;
				return true;
			}
			if ( (index < (str.Length - 2)) && (str.Substring(index, 3) == "AND") && IsOperatorBoundary(str, index - 1) && IsOperatorBoundary(str, index + 3) )
			{
				delimiter = "AND";
				index = index + 2;
				return true;
			}
			delimiter = "";
			return false;
		}

		static bool IsOperatorBoundary(string str, int index)
		{
			// The start or end of the string counts as a boundary.
			if ( (index < 0) || (index >= str.Length) )
			{
				return true;
			}
			char c = str[index];
			return (c == ' ') || (c == '(') || (c == ')');
		}

		static bool IsComponentName(string compname)
		{
			// Any tokenized name reaches this check, so parsing a name without a framework set
			// throws.
			if ( ComponentFramework == null )
			{
				throw new InvalidOperationException("Calling IsComponentName is not allowed before the ComponentFramework property is set.");
			}
			return ComponentFramework.IsComponentAvailable(compname);
		}
	}
}
