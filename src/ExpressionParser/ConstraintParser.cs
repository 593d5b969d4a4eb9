/*
 * Turns constraint text into Constraint objects in two passes: the constructor splits the text
 * into tokens and records where each one starts, and Parse then reads those tokens by recursive
 * descent. Every reading method moves one shared index forward. Constraints are joined by "and"
 * and "or" over primaries. A primary is true, false, a bracketed constraint, or a comparison
 * between two arithmetic expressions, where * and / bind tighter than + and -. A leading "(" is
 * first tried as part of a comparison and, if that fails, read again as a bracketed constraint.
 * Every failure is a FormatException that gives a position or says the text ended.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace HybridAutomaton.ExpressionParser
{
    /// <summary>
    /// Reads a constraint as the constraint classes print it, e.g. "X>=5 and X'=0",
    /// "X in [0,1[" or "(X+1)*2<=(-3)". "and" and "or" bind equally and associate to the left.
    /// </summary>
    public class ConstraintParser
    {
        /// <summary>
        /// Parallel to tokens: positions[k] is the 1-based column where tokens[k] starts, and it is
        /// used only in error messages.
        /// </summary>
        private List<string> tokens = new List<string>();
        private List<int> positions = new List<int>();
        /// <summary>
        /// Index of the next unread token; when it equals tokens.Count the text is used up and peek
        /// returns null.
        /// </summary>
        private int index;

        /// <summary>
        /// Example: "X'&gt;=1.5E-3" gives the tokens "X'", "&gt;=" and "1.5E-3" at positions 1, 3
        /// and 5.
        /// </summary>
        private ConstraintParser(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (char.IsDigit(c))
                {
                    // Dots are taken without being counted, so "1.2.3" becomes one token, which
                    // number() later rejects.
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        i++;
                    // an exponent as the "G" format prints it, e.g. 1E-05
                    if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
                    {
                        // The exponent is taken only if a digit follows the optional sign; in "2e"
                        // the number stops at "2", and "e" becomes a name token.
                        int j = i + 1;
                        if (j < text.Length && (text[j] == '+' || text[j] == '-'))
                            j++;
                        if (j < text.Length && char.IsDigit(text[j]))
                        {
                            i = j;
                            while (i < text.Length && char.IsDigit(text[i]))
                                i++;
                        }
                    }
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                        i++;
                    // One trailing apostrophe belongs to the name, so "X'" is a single token; the
                    // keywords "and", "in" and "inf" are also read as name tokens here.
                    if (i < text.Length && text[i] == '\'')
                        i++;
                }
                else if ((c == '<' || c == '>') && i + 1 < text.Length && text[i + 1] == '=')
                {
                    // Only "<=" and ">=" are two-character tokens; "< =" with a space stays as two
                    // tokens.
                    i += 2;
                }
                else if ("<>=+-*/()[],".IndexOf(c) >= 0)
                {
                    i++;
                }
                else
                {
                    // The position is 1-based: "X # 1" reports '#' at position 3.
                    throw new FormatException(string.Format("Unexpected character '{0}' at position {1}.", c, i + 1));
                }
                tokens.Add(text.Substring(start, i - start));
                positions.Add(start + 1);
            }
            index = 0;
        }

        /// <summary>
        /// Parses the text into a constraint; text that does not parse throws a FormatException
        /// that names the position.
        /// </summary>
        public static Constraint Parse(string text)
        {
            // Blank text gives no tokens and fails in factor with "Expected a number, a variable
            // or '(' at the end of the text."
            ConstraintParser parser = new ConstraintParser(text);
            Constraint result = parser.constraint();
            // Tokens left over after a whole constraint, such as the ")" in "X=1)", are an error
            // and are not ignored.
            if (parser.index < parser.tokens.Count)
                throw parser.error("'and', 'or' or the end");
            return result;
        }

        private string peek()
        {
            // Returning null at the end lets callers compare it with a token string without
            // checking bounds; tokens[index] is read directly only after peek has matched.
            return index < tokens.Count ? tokens[index] : null;
        }

        private FormatException error(string expected)
        {
            if (index < tokens.Count)
                return new FormatException(string.Format("Expected {0} at position {1}, found '{2}'.", expected, positions[index], tokens[index]));
            return new FormatException(string.Format("Expected {0} at the end of the text.", expected));
        }

        private void expect(string token)
        {
            if (peek() != token)
                throw error("'" + token + "'");
            index++;
        }

        private Constraint constraint()
        {
            Constraint result = primary();
            while (peek() == "and" || peek() == "or")
            {
                // Neither operator binds tighter: "A and B or C" builds Or(And(A,B),C), and "A or
                // B and C" builds And(Or(A,B),C).
                bool and = tokens[index++] == "and";
                Constraint right = primary();
                result = and ? (Constraint)new AndConstraint(result, right) : new OrConstraint(result, right);
            }
            return result;
        }

        private Constraint primary()
        {
            if (peek() == "true" || peek() == "false")
                return new ConstantConstraint(tokens[index++] == "true");
            if (peek() != "(")
                return comparison();
            // "(" opens either a bracketed constraint or a bracketed expression such as "(X+1)<=5"
            int start = index;
            // Example: in "(X>=5 and Y=0)" the comparison reads "(" and X, then fails because it
            // expects ")" at ">=". The index goes back to the "(", and the text is read again as a
            // bracketed constraint. For "(X+1)<=5" the comparison succeeds at once. Errors inside
            // a bracketed constraint come from this second attempt.
            try
            {
                return comparison();
            }
            catch (FormatException)
            {
                index = start;
            }
            expect("(");
            Constraint result = constraint();
            expect(")");
            return result;
        }

        private Constraint comparison()
        {
            Expression left = expression();
            string op = peek();
            // The operator is used up before it is checked; the index-- below puts the reported
            // position on the token that failed, and this also works at the end, where op is null.
            index++;
            switch (op)
            {
                // "<" and "<=" pass 1, "=" passes 2, and ">=" and ">" pass 3; the flag is true
                // only for "<" and ">".
                case "<": return new ParamConstraint(left, expression(), 1, true);
                case "<=": return new ParamConstraint(left, expression(), 1, false);
                case "=": return new ParamConstraint(left, expression(), 2, false);
                case ">=": return new ParamConstraint(left, expression(), 3, false);
                case ">": return new ParamConstraint(left, expression(), 3, true);
                case "in": return new SimpleConstraint(left, new IntervalExpression(interval()));
            }
            index--;
            throw error("a comparison or 'in'");
        }

        private Interval interval()
        {
            // A "]" on the left or a "[" on the right makes that end open: "[0,1[" is closed at 0
            // and open at 1.
            bool leftOpen = bracket() == "]";
            double min = bound();
            expect(",");
            double max = bound();
            bool rightOpen = bracket() == "[";
            return new Interval(leftOpen, rightOpen, min, max);
        }

        private string bracket()
        {
            if (peek() != "[" && peek() != "]")
                throw error("'[' or ']'");
            return tokens[index++];
        }

        private double bound()
        {
            // A bound is an optional "-" followed by a number or "inf", so "-inf" gives negative
            // infinity.
            bool negative = peek() == "-";
            if (negative)
                index++;
            double value = double.PositiveInfinity;
            if (peek() == "inf")
                index++;
            else
                value = number();
            return negative ? -value : value;
        }

        private double number()
        {
            double value;
            // Checking the first character keeps name tokens out; with the invariant culture, "."
            // is always the decimal separator, whatever the system locale.
            if (peek() == null || !char.IsDigit(peek()[0]) || !double.TryParse(peek(), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                throw error("a number");
            index++;
            return value;
        }

        private Expression expression()
        {
            Expression result = term();
            while (peek() == "+" || peek() == "-")
            {
                // Left association: "8-2-1" builds Sub(Sub(8,2),1), which is 5 and not 7.
                bool add = tokens[index++] == "+";
                Expression right = term();
                result = add ? (Expression)new AddFunction(result, right) : new SubFunction(result, right);
            }
            return result;
        }

        private Expression term()
        {
            Expression result = factor();
            while (peek() == "*" || peek() == "/")
            {
                bool mul = tokens[index++] == "*";
                Expression right = factor();
                result = mul ? (Expression)new MulFunction(result, right) : new DivFunction(result, right);
            }
            return result;
        }

        private Expression factor()
        {
            string token = peek();
            if (token == "(")
            {
                index++;
                Expression result = expression();
                expect(")");
                return result;
            }
            if (token == "-")
            {
                // a negative number, as it is printed inside brackets: (-2)
                index++;
                // Only a number may follow a unary minus, so "-X" or "-(1)" fails with "Expected a
                // number".
                return new IntervalExpression(new Interval(-number()));
            }
            if (token != null && char.IsDigit(token[0]))
                return new IntervalExpression(new Interval(number()));
            // Keywords are excluded, so "X=inf" or "X=true" fails here instead of making a
            // Variable.
            if (token != null && (char.IsLetter(token[0]) || token[0] == '_')
                && token != "and" && token != "or" && token != "in" && token != "true" && token != "false" && token != "inf")
            {
                index++;
                // A name that begins with "Param", such as "Param1", becomes a Parameter; any
                // other name, including a primed one, becomes a Variable.
                if (token.StartsWith("Param"))
                    return new Parameter(token);
                return new Variable(token);
            }
            throw error("a number, a variable or '('");
        }
    }
}
