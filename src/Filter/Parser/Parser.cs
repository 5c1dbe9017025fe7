/*
 * Turns a filter string such as "[A] = 1 AND NOT [B] LIKE 'x%'" into at most two simple conditions
 * joined by AND or OR. Parser collapses spaces and splits the text into conditions, NOT, AND, OR
 * and brackets. It then reorders these into postfix form in Destination, marking conditions under
 * an odd number of NOTs with "!" and swapping AND with OR there. It reads the first AND or OR in
 * that list and builds First and Second from the two operands just before it. ExpressionParser
 * splits one condition into a bracketed property, an operator and an unquoted constant, and turns
 * a leading "!" into the opposite operator.
 */
namespace DevExpress.XtraGrid.Filter.Parser{
	using System;
	using System.Collections;

	public class ExpressionParser{
		private string property = "";
		private string constant = "";
		private ExpressionOperators expressionOperator;
		/// <summary>
		/// Order matters here: "&lt;&gt;", "&gt;=" and "&lt;=" come before "=", "&lt;" and "&gt;",
		/// so "[A] &lt;&gt; 1" is not split at "&lt;" with the constant "&gt; 1". Each index
		/// matches the same index in exOperators.
		/// </summary>
		private string[] operators = { "<>", 
										 ">=",
										 "<=", 
										 "IS NULL", 
										 "=", 
										 "<",
										 ">",
                                         "IS NOT NULL",
                                         "LIKE"
                                     };
        /// <summary>
        /// This array has one more entry than operators; NotLike at index 9 is reached only through
        /// the negation mapping in CreateExpressionOperator.
        /// </summary>
        ExpressionOperators[] exOperators = { ExpressionOperators.NotEquals, 
												 ExpressionOperators.GreaterOrEqual,
												 ExpressionOperators.LessOrEqual,
												 ExpressionOperators.Blanks,
												 ExpressionOperators.Equals,
												 ExpressionOperators.Less,
												 ExpressionOperators.Greater,
                                                 ExpressionOperators.NonBlanks,
                                                 ExpressionOperators.Like,
                                                 ExpressionOperators.NotLike
                                             };
		public string Property { get{ return property;} set { property = value; }}
		public string Constant { get{ return constant;}}
		public ExpressionOperators ExpressionOperator { get{ return expressionOperator;}}
		
		public ExpressionParser(string s, bool notToken){
			CreateExpression(s, notToken);
		}
		/// <summary>
		/// With notToken, indexes 0-3 and 4-7 swap halves, so each operator maps to its opposite:
		/// "&lt;&gt;" (0) gives 4, Equals; "=" (4) gives 0, NotEquals; "IS NULL" (3) gives 7,
		/// NonBlanks. LIKE (8) gives operators.Length, 9, NotLike.
		/// </summary>
		private ExpressionOperators CreateExpressionOperator(int i, bool notToken){
			int operatorIndex;
			if (notToken) {
				if (i > 7) operatorIndex = operators.Length;
				else operatorIndex = (i < 4) ? (i + 4): (i - 4);
			} else operatorIndex = i;
			return exOperators[operatorIndex];
		}
		private void CreateExpression(string expression, bool notToken){
			for ( int i = 0; i < operators.Length; i++){
				string currentOperator = operators[i];
				// Only the search copy is uppercased, so "is null" matches while the substrings
				// taken below keep their original case.
				int operatorPosition = expression.ToUpper().IndexOf(currentOperator);
				// A match at position 0 or 1 is passed over and the next operator is tried. If
				// nothing matches, Property, Constant and ExpressionOperator keep their initial
				// values.
				if (operatorPosition > 1) {
					property = CreateProperty(expression.Substring(0, operatorPosition).Trim());
					constant = CreateConstant(expression.Substring(operatorPosition + currentOperator.Length, expression.Length - operatorPosition - currentOperator.Length).Trim());
					expressionOperator = CreateExpressionOperator(i, notToken);
					return;
				}
			}
		}
		private string CreateProperty(string s){
			// "Name" becomes "[Name]" and "[Name]" stays as it is.
			if ((s[0] != '[') || (s[s.Length - 1] != ']')) 
				s = "[" + s + "]";
			return s;
		}
		private string CreateConstant(string s){
			char[] quotes = {'\'', '#'};
			// Removes one pair of matching quotes, with the single quote tested first: "'abc'"
			// gives "abc" and "#5#" gives "5". A lone quote or mismatched ends are kept.
			foreach(char quote in quotes){
				if ((s.Length > 1) && 
					(s[0] == quote) &&
					(s[s.Length - 1] == quote)){
					s = s.Substring(1, s.Length - 2);
					break;
				}
			}
			return s;
		}
	}
	public class Parser{
		private ArrayList source = new ArrayList();
		private ArrayList destination = new ArrayList();
		private ExpressionParser first;
		private ExpressionParser second;
		private bool expressionsOperator;
		private string[] operators = {"NOT", "AND", "OR", "(", ")"};
		/// <summary>
		/// AND and OR share weight 1, so they have equal precedence; brackets weigh 2, so popping
		/// in CreateDestination stops at "(".
		/// </summary>
		private int[] weights = {1, 1, 1, 2, 2};
		private string[] mainOperators = {"AND", "OR"};
		private string notSymbol = "!";
		/// <summary>
		/// Counts only conditions that CreateMainExpressions actually parsed.
		/// </summary>
		private int expressionsCount = 0;
		public Parser(string s){
			CreateSource(DeleteSpareSpaces(s));
		}
		public ArrayList Destination{get{return destination;}}
		public ExpressionParser First{get{return first;}}
		public ExpressionParser Second{get{return second;}}
		public bool ExpressionsOperator { get{ return expressionsOperator;}}
		public int ExpressionsCount{get{return expressionsCount;}}
		private void CreateSource(string s){
			string oper = "";
			string newValue = "";
			// Grows oper one character at a time. As soon as it ends with a keyword, the text
			// before the keyword becomes one condition token and the keyword its own token.
			foreach(char c in s){
				oper += c;
				newValue = LexParser(ref oper);
				if(newValue != ""){
					oper = oper.Trim();
					if (oper != ""){
						source.Add(oper);
						oper = "";
					}
					source.Add(newValue);
					newValue = "";
				}
			}
			if(oper != "") source.Add(oper.Trim());
			// A NOT not followed by "(" gets brackets around the next token: "NOT", "[A] = 1"
			// becomes "NOT", "(", "[A] = 1", ")". This lets the closing ")" end the negation.
			for( int i = 0; i < source.Count; i ++){
				if((source[i].ToString() == operators[0]) &&
					(source.Count - 1 > i) &&
					(source[i + 1].ToString() != "(")) {
					source.Insert(i + 1, "(");
					source.Insert(i + 3, ")");
				}
			}
			CreateDestination(source);
		}
		public bool IsOperation(string s){
			for(int i = 0; i < mainOperators.Length; i++)
				if (s == mainOperators[i]) return true;
			return false;
		}
		private int OperatorWeight(string s){
			for(int i = 0; i < operators.Length; i++)
				if (s == operators[i]) return weights[i];
			return -1;
		}
		private void DestinationAdd(string s, int notToken){
			// An odd count of enclosing NOTs prefixes the condition with "!"; an even count
			// cancels out.
			if (notToken%2 != 0) s = notSymbol + s;
			destination.Add(s);
		}
		private void StackAdd(ArrayList arr, string s, int notToken){
			// Under an odd NOT count, AND and OR swap, so NOT (a AND b) yields !a !b OR.
			if (notToken%2 != 0) 
				s = (s == mainOperators[0]) ? mainOperators[1] : mainOperators[0];
			arr.Add(s);
		}
		private void AddStackToDestination(ArrayList arr){
			string stackElement = arr[arr.Count-1].ToString();
			arr.RemoveAt(arr.Count-1);
			destination.Add(stackElement);
		}
		private void CreateDestination(ArrayList arr){
			ArrayList stack = new ArrayList();
			string element = "";
			int notToken = 0;
			for(int i = 0; i < arr.Count; i++){
				element = arr[i].ToString();
				if (IsOperation(element)){
					// Pops AND and OR (weight 1) but stops at "(" (weight 2), so the operators
					// group left to right: "a AND b OR c" yields a b AND c OR.
					while ((stack.Count > 0) && (OperatorWeight(element) >= OperatorWeight(stack[stack.Count - 1].ToString())))
						AddStackToDestination(stack);
					StackAdd(stack, element, notToken);
				} else {
					if (element == "(") stack.Add(element);
					else {
						if (element == ")"){
							// Each ")" lowers the NOT count while it is positive.
							if (notToken != 0) notToken--;
							while (stack[stack.Count-1].ToString() != "(")
								AddStackToDestination(stack);
							stack.RemoveAt(stack.Count-1);
						} else {
							if (element == operators[0]){
								notToken++;
							} else DestinationAdd(element, notToken);
						}
					}
				}
			}
			// Only the bottom stack entry is appended, and only if it is not a bracket.
			if ((stack.Count>0)&&(!stack[0].Equals("("))&&(!stack[0].Equals(")")))destination.Add(stack[0]);
			MainExpressionsParser(destination);
		}
		/// <summary>
		/// For the postfix list "[A] = 1", "![B] LIKE 'x%'", "AND", the loop stops at AND and sets
		/// expressionsOperator to true. After the swap, First is built from "[A] = 1" and Second,
		/// negated, from "[B] LIKE 'x%'". With no operator, First comes from the last entry.
		/// </summary>
		private void MainExpressionsParser(ArrayList arr){
			string element;
			string firstPart = "";
			string secondPart = "";
			for (int i = 0; i < destination.Count; i++){
				element = destination[i].ToString();
				if (!IsOperation(element)){
					secondPart = element;
					if (i>0) firstPart = destination[i - 1].ToString();
				} else {
					expressionsOperator = (element == mainOperators[0]);
					element = secondPart;
					secondPart = firstPart;
					firstPart = element;
					break;
				}
			}
			CreateMainExpressions(ref first, secondPart);
			CreateMainExpressions(ref second, firstPart);
		}
		/// <summary>
		/// Parses one given part into exParser and also raises ExpressionsCount when it does.
		/// </summary>
		public void CreateExpression(ref ExpressionParser exParser, string s){
			ExpressionParser previous = exParser;
			CreateMainExpressions(ref exParser, s);
			// Strips the brackets that CreateProperty adds, only from a part read now that has a property.
			if ((exParser != previous) && (exParser.Property != ""))
				exParser.Property = exParser.Property.Substring(1, exParser.Property.Length - 2);
		}
		private void CreateMainExpressions(ref ExpressionParser exParser, string s){
			bool notToken = false;
			// Parts of four characters or fewer, including "", are skipped, which leaves exParser
			// and the count unchanged.
			if ((s!=null)&&(s.Length > 4)){
				expressionsCount++;
				if (s[0].ToString() == notSymbol) {
					notToken = true;
					s = s.Substring(1, s.Length-1);
				}
				exParser = new ExpressionParser(s, notToken);
			}
		}
		/// <summary>
		/// Matches a keyword only at the end of s, in any case. It must follow a space, be a
		/// bracket, or fill all of s. Text ending in "IS NOT" is refused, so "IS NOT NULL" stays
		/// inside one condition. On a match s loses the keyword and the uppercase keyword is
		/// returned; otherwise it returns "".
		/// </summary>
		private string LexParser(ref string s){
			string isNotKeyword = "IS NOT";
			if(CorrectQuote(s)){
				foreach ( string cOperator in operators)
					if ((s.Length >= cOperator.Length) &&
						(cOperator == s.Substring(s.Length - cOperator.Length, cOperator.Length).ToUpper()) &&
						(((cOperator.Length != s.Length)&&(s.Substring(s.Length - cOperator.Length - 1, 1) == " ")) || (cOperator.Length == 1) || (cOperator.Length == s.Length)) &&
						((s.Length < isNotKeyword.Length)||(!(isNotKeyword == s.Substring(s.Length - isNotKeyword.Length, isNotKeyword.Length).ToUpper())))){
						s = s.Substring(0, s.Length - cOperator.Length);
						return cOperator;
					}
			}
			return "";
		}
		private bool CorrectQuote(string s){
			bool result = true;
			// Unbalanced brackets or an odd number of single quotes mean s is inside a property
			// name or quoted constant, so no keyword is split there.
			if (DifferentQuotesCount(s, '[', ']') != 0) result = false;
			if (DifferentQuotesCount(s, '\'', '\'') % 2 != 0) result = false;
			return result;
		}
		/// <summary>
		/// Adds 1 for openQuote and subtracts 1 for closeQuote. When both are the same character it only
		/// counts, since openQuote is tested first.
		/// </summary>
		private int DifferentQuotesCount(string s, char openQuote, char closeQuote){
			int count = 0;
			foreach(char c in s){
				if (c == openQuote) count++;
				else if (c == closeQuote) count--;
			}
			return count;
		}
		/// <summary>
		/// Collapses each run of the space character into one and trims the ends. LexParser's check
		/// for a single space before a keyword and for "IS NOT" relies on this.
		/// </summary>
		private string DeleteSpareSpaces(string s){
			bool spaceMark = false;
			string result = "";
			foreach(char c in s){
				if (c == ' '){
					if (!spaceMark){
						spaceMark = true;
						result += c;
					}	   
				} else {
					spaceMark = false;
					result += c;
				}
			}
			return result.Trim();
		}
	}
}
