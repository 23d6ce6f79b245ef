/*
 * Turns a sheet of statistics data points into generated C# source. Import walks rows 2 to 198
 * through a SubTable, reading seven cells per row. It keeps only rows whose type cell names a
 * known type and collects distinct event names in the order they are first seen. CodeDOM then
 * writes Statistics.cs, which holds one nested class per event, each with static properties that
 * read and store values through StatisticsStorage.instance. It also writes StatisticsEventRes.cs,
 * which holds a string constant for each event name. Both files go under Application.dataPath and
 * replace any earlier output.
 */
using System.Reflection;
using Seltalio.data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.CodeDom.Compiler;
using System.CodeDom;

public class StatisticsDataPointsSheet : TsvSheet
{
	/// <summary>
	/// One kept row, with fields in the same order as the columns are read.
	/// </summary>
	public struct DataPointEntry
	{
		public string eventName;
		public string property;
		public string description;
		public string type;

		public bool mixpanel;
		public bool flurry;
		public bool seltalioStats;
	}

	/// <summary>
	/// All parsing happens in the TsvSheet constructor, which splits rows on '\n' and cells on '\t'
	/// and turns numeric text into int or float.
	/// </summary>
	public StatisticsDataPointsSheet( string tsvData ) : base( tsvData ) { }
	
	/// <summary>
	/// Always returns true; any exception from reading cells or writing files goes to the caller
	/// instead.
	/// </summary>
	public override bool Import()
	{
		ImportStatisticsDataPoints();
		
		return true;
	}

	private void ImportStatisticsDataPoints()
	{
        // Initilisie the subtable.
        SubTable subTable =
			new SubTable( 
				'A', // Start Column
				2, // Start Row
				7, // End Column
				198, // End Row
				SubTable.IterationMode.RowThenColumn );
		
		string eventName = string.Empty;
		string property = string.Empty;
		string description = string.Empty;
		string type = string.Empty;
		
		bool flurry = false;
		bool seltalioStats = false;
		bool mixpanel = false;
		
		List<string> eventNames = new List<string>();
        List <DataPointEntry> entries = new List<DataPointEntry>();
        DataPointEntry entry;
		
		// Each pass makes seven NextCell calls in a fixed order, so the order of these reads must
		// match the sheet's column order or every field shifts.
		while ( subTable.HasNextCell() )
		{
			// ToString is needed because TsvSheet stores numeric text as numbers; a property cell
			// holding 12 arrives as the int 12 and becomes "12".
			eventName = ParseCell( subTable.NextCell() ).ToString();
			property = ParseCell( subTable.NextCell() ).ToString();
			description = ParseCell( subTable.NextCell() ).ToString();
			type = ParseCell( subTable.NextCell() ).ToString();

			// BoolCell gives true for "1" or "true", false for "0", empty, "false" or a lone
			// carriage return, and otherwise logs a warning and gives false.
			mixpanel = BoolCell( subTable.NextCell() );
			flurry = BoolCell( subTable.NextCell() );
			seltalioStats = BoolCell( subTable.NextCell() );
			
			// A row with an empty or unlisted type, such as a blank row, is skipped.
			if ( GetTypeFromString(type) == null )
			{
				continue;
			}
			
			// List.Contains keeps first-seen order, which sets the order of the generated nested
			// classes and constants.
			if ( !eventNames.Contains(eventName) )
			{
				eventNames.Add (eventName);
			}

			
			entry = new DataPointEntry
			{
				eventName = eventName,
				property = property,
				description = description,
				type = type,
				mixpanel = mixpanel,
				flurry = flurry,
				seltalioStats = seltalioStats
			};
			
			entries.Add( entry );

		}



        // Both generated files use this namespace.
        CodeNamespace codeNamespace = new CodeNamespace("Seltalio.data.StatisticsDataPoints");
        CodeCompileUnit compileUnit = new CodeCompileUnit();

        CodeTypeDeclaration companyClass = new CodeTypeDeclaration("Statistics");
        companyClass.IsClass = true;
        companyClass.TypeAttributes =
            TypeAttributes.NestedPublic | TypeAttributes.Sealed;

        codeNamespace.Types.Add(companyClass);
        compileUnit.Namespaces.Add(codeNamespace);

        CodeDomProvider provider =
            CodeDomProvider.CreateProvider("CSharp");

        CodeGeneratorOptions options = new CodeGeneratorOptions();
        options.BracingStyle = "C";

        foreach (var name in eventNames)
        {
            // Ordinal comparison, matching the exact equality used when the names were collected,
            // so names that differ only in case stay separate classes.
            IEnumerable<DataPointEntry> specificEntries = entries.Where(dataPoint => String.Compare(dataPoint.eventName, name, StringComparison.Ordinal) == 0);

            // The event name is used as the class name exactly as written in the sheet.
            CodeTypeDeclaration productClass = new CodeTypeDeclaration(name);
            productClass.IsClass = true;
            productClass.TypeAttributes =
                TypeAttributes.NestedPublic | TypeAttributes.Sealed;

            foreach (DataPointEntry specificEntry in specificEntries) {

                // Declare the property.
                CodeMemberProperty widthProperty = new CodeMemberProperty();
            // Each entry becomes a public static property on its event's class.
            widthProperty.Attributes =
                MemberAttributes.Public | MemberAttributes.Static;

                // Declare get method:
                CodeMethodReferenceExpression getValueMethodReferenceTrue =
                new CodeMethodReferenceExpression(
                    new CodeTypeReferenceExpression("StatisticsStorage.instance"),
                    "GetValue", new CodeTypeReference(GetTypeFromString(specificEntry.type)));

                // For a row with event Battle, property wins and type int, the generated getter
                // returns StatisticsStorage.instance.GetValue<int>("Battle", "wins").
                widthProperty.GetStatements.Add(
                    new CodeMethodReturnStatement(
                    new CodeMethodInvokeExpression(getValueMethodReferenceTrue, new CodePrimitiveExpression(specificEntry.eventName), new CodePrimitiveExpression(specificEntry.property))));


                // Declare set method:
                CodeMethodReferenceExpression setValueMethodReferenceTrue =
                new CodeMethodReferenceExpression(
                    new CodeTypeReferenceExpression("StatisticsStorage.instance"),
                    "StoreValue");

                // The setter passes the event name, the property name and the assigned value to
                // StoreValue.
                widthProperty.SetStatements.Add(
                    new CodeMethodInvokeExpression(setValueMethodReferenceTrue, new CodePrimitiveExpression(specificEntry.eventName), new CodePrimitiveExpression(specificEntry.property), new CodePropertySetValueReferenceExpression()));

                // The property text from the sheet becomes the member name unchanged.
                widthProperty.Name = specificEntry.property;
                widthProperty.HasGet = true;
                widthProperty.HasSet = true;
                widthProperty.Type = new CodeTypeReference(GetTypeFromString(specificEntry.type));
                // These three lines wrap the sheet's description in a summary tag, so it becomes
                // the property's XML documentation.
                widthProperty.Comments.Add(
                    new CodeCommentStatement("<summary>", true));
                widthProperty.Comments.Add(
                    new CodeCommentStatement(specificEntry.description, true));
                widthProperty.Comments.Add(
                    new CodeCommentStatement("</summary>", true));
                
                // Add the member to
                // the class.
                productClass.Members.Add(widthProperty);
            }

            companyClass.Members.Add(productClass);
        }



        // The path is built with forward slashes, then every slash of either kind is turned into
        // the platform's separator.
        string statisticsClasses = Application.dataPath;
        statisticsClasses += "/Scripts/Seltalio/data/StatisticsDataPoints/Statistics.cs";
        statisticsClasses = statisticsClasses.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        // StreamWriter creates or overwrites the file; leaving the using block closes it and
        // flushes the generated text.
        using (StreamWriter sourceWriter = new StreamWriter(statisticsClasses))
        {
            IndentedTextWriter tw = new IndentedTextWriter(sourceWriter, "\t");
            // Generated lines end in '\n' on every platform.
            tw.NewLine = "\n";
            provider.GenerateCodeFromCompileUnit(
                compileUnit, tw, options);
        }

        // Runs only after Statistics.cs is written, using the same distinct event names.
        GenerateEventsKeyClass(eventNames);
	}

    /// <summary>
    /// Public, so it can also be called on its own with any list of names; it overwrites
    /// StatisticsEventRes.cs.
    /// </summary>
    public void GenerateEventsKeyClass(List<string> eventNames)
    {

        // EVENTS KEYS CLASS

        CodeNamespace codeNamespace = new CodeNamespace("Seltalio.data.StatisticsDataPoints");
        CodeCompileUnit compileUnit = new CodeCompileUnit();

        CodeTypeDeclaration companyClass = new CodeTypeDeclaration("StatisticsEventRes");
        companyClass.IsClass = true;
        companyClass.TypeAttributes = TypeAttributes.NestedPublic | TypeAttributes.Sealed;

        codeNamespace.Types.Add(companyClass);
        compileUnit.Namespaces.Add(codeNamespace);
        CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");


        CodeGeneratorOptions options = new CodeGeneratorOptions();
        options.BracingStyle = "C";

        foreach (string name in eventNames)
        {
            CodeMemberField eventClass = new CodeMemberField();
            eventClass.Name = name;
            eventClass.Type =
                new CodeTypeReference(typeof(string));
            eventClass.Comments.Add(
                new CodeCommentStatement("<summary>", true));
            eventClass.Comments.Add(
                new CodeCommentStatement("Event Key", true));
            eventClass.Comments.Add(
                new CodeCommentStatement("</summary>", true));

            // Clearing the access and scope bits before adding Public and Const makes each field a
            // public const.
            eventClass.Attributes =
                (eventClass.Attributes & ~MemberAttributes.AccessMask & ~MemberAttributes.ScopeMask) |
                 MemberAttributes.Public | MemberAttributes.Const;


            // The field name and its value are the same text, so event Battle generates: public
            // const string Battle = "Battle".
            eventClass.InitExpression = new CodePrimitiveExpression(name);

            companyClass.Members.Add(eventClass);
        }

        string eventResClass = Application.dataPath;
        eventResClass += "/Scripts/Seltalio/data/StatisticsDataPoints/StatisticsEventRes.cs";
        eventResClass = eventResClass.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        using (StreamWriter sourceWriter = new StreamWriter(eventResClass))
        {
            IndentedTextWriter tw = new IndentedTextWriter(sourceWriter, "\t");
            tw.NewLine = "\n";
            provider.GenerateCodeFromCompileUnit(
                compileUnit, tw, options);
        }
    }

	
	/// <summary>
	/// Matching is exact and case-sensitive, so "Int" or "int " returns null, and
	/// ImportStatisticsDataPoints then skips that row. "json" maps to a dictionary with string keys
	/// and object values.
	/// </summary>
	public Type GetTypeFromString ( string type )
	{
        switch (type) {
            case "int":
                return typeof(int);
            case "bool":
                return typeof(bool);
            case "float":
                return typeof(float);
            case "string":
                return typeof(string);

            case "double":
                return typeof(double);

            case "json":
                return typeof(Dictionary<string, object>);

        }

		return null;
	}

	/// <summary>
	/// Drops every character found in the set, one character at a time; for example "Boss (Hard)!"
	/// becomes "BossHard". A null argument throws at the Length read.
	/// </summary>
	public static string CleanStringAndRemoveWhiteSpaces( string dirtyString )
	{
		var charsToRemove = new HashSet<char>(" ?&^$#@!()+-,:;<>’'-_*");
		var cleanedString = new StringBuilder(dirtyString.Length);
		char character;
		for ( int i = 0; i < dirtyString.Length; i++ )
		{
			character = dirtyString[i];
			if ( !charsToRemove.Contains(character) )
			{
				cleanedString.Append(character);
			}
		}

		return cleanedString.ToString().Replace(" ", string.Empty);
	}
}
