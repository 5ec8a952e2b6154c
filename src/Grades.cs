/*
 * Static helpers to order, label and store grades as integers.
 */
using System;

public class Grades
{
	public static int CompareGrades(EGrades a, EGrades b)
	{
		// The sign follows the enum's declaration order, so reordering the enum changes every
		// comparison.
		return ((int)a) - ((int)b);
	}

	public static bool IsFail(EGrades grade)
	{
		return grade == EGrades.F;
	}

	public static string GetRatingStringRepresentation(EGrades grade)
	{
		switch (grade)
		{
			case EGrades.APlusPlus:
				return "A++";
			case EGrades.A:
			case EGrades.B:
			case EGrades.C:
			case EGrades.D:
			case EGrades.E:
			case EGrades.F:
			case EGrades.ZeroStars:
				// Every other listed grade uses its enum member name as its label.
				return grade.ToString();
		}
		throw new Exception("Unknown grade \"" + grade + "\"");
	}

	public static int ConvertGradeToIntForSerialization(EGrades grade)
	{
		switch (grade)
		{
			case EGrades.APlusPlus:
				return 10;
			case EGrades.A:
				return 9;
			case EGrades.B:
				return 8;
			case EGrades.C:
				return 7;
			case EGrades.D:
				return 6;
			case EGrades.E:
				return 5;
			case EGrades.F:
			case EGrades.ZeroStars:
				// ZeroStars shares 4 with F, and 4 reads back as F, so ZeroStars does not survive
				// a save and load.
				return 4;
		}
		throw new Exception("Unknown grade \"" + grade + "\"");
	}

	public static EGrades ConvertIntToGradeForDeserialization(int grade)
	{
		switch (grade)
		{
			case 10:
				return EGrades.APlusPlus;
			case 9:
				return EGrades.A;
			case 8:
				return EGrades.B;
			case 7:
				return EGrades.C;
			case 6:
				return EGrades.D;
			case 5:
				return EGrades.E;
			case 4:
				return EGrades.F;
		}
		// Any number outside 4 to 10 throws.
		throw new Exception("Unknown grade \"" + grade + "\"");
	}
}
