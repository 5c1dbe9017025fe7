namespace DevExpress.XtraGrid.Filter {
	public enum ExpressionOperators { Equals, NotEquals, Greater, GreaterOrEqual, Less, LessOrEqual, Like, NotLike, Blanks, NonBlanks }
}
