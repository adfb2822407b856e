/*
 * Exercises ConfigValidator against one registered schema: name and title are required, count is
 * bounded to 1..5, mode is limited to two values, even runs a parity check, and extra properties
 * are not allowed. Each test starts from a fully valid config and changes one entry. It then
 * validates under the same plugin id and asserts the single error or warning that results, with
 * its path and code. A fresh validator is built per test, so no schema registration carries over
 * between tests.
 */
using JalvoTra.SDK.Interfaces;
using JalvoTra.SDK.Services;

namespace JalvoTra.SDK.Tests;

public class ConfigValidatorTests
{
    /// <summary>
    /// The key the schema is registered under; Validate finds the schema only when it is called
    /// with this same id.
    /// </summary>
    private const string PluginId = "com.PriveNor.sample";

    private static ConfigValidator CreateValidator()
    {
        // title has a DefaultValue, so leaving it out gives a USING_DEFAULT warning instead of the
        // required-property error that name gets. The even validator casts with (int): 3 % 2 == 1
        // returns false, and the schema then supplies ValidationErrorMessage as the error message.
        var schema = new PluginConfigSchema
        {
            AllowAdditionalProperties = false,
            RequiredProperties = { "name", "title" },
            Properties =
            {
                ["name"] = new ConfigPropertySchema { Type = ConfigPropertyType.String, MinLength = 2, MaxLength = 10, Pattern = "^[a-z]+$" },
                ["title"] = new ConfigPropertySchema { Type = ConfigPropertyType.String, DefaultValue = "默认标题" },
                ["count"] = new ConfigPropertySchema { Type = ConfigPropertyType.Integer, MinValue = 1, MaxValue = 5 },
                ["mode"] = new ConfigPropertySchema { Type = ConfigPropertyType.String, AllowedValues = new object?[] { "fast", "slow" } },
                ["even"] = new ConfigPropertySchema
                {
                    Type = ConfigPropertyType.Integer,
                    CustomValidator = value => (int)value % 2 == 0,
                    ValidationErrorMessage = "必须为偶数"
                }
            }
        };
        var validator = new ConfigValidator();
        validator.RegisterSchema(PluginId, schema);
        return validator;
    }

    /// <summary>
    /// Every value passes its rule: "demo" is four lowercase letters within 2..10, 3 lies inside
    /// 1..5, "fast" is allowed and 4 is even, so any single edit yields only the problem that edit
    /// causes.
    /// </summary>
    private static Dictionary<string, object?> ValidConfig() => new()
    {
        ["name"] = "demo",
        ["title"] = "标题",
        ["count"] = 3,
        ["mode"] = "fast",
        ["even"] = 4
    };

    [Fact]
    public void ValidConfig_IsValid()
    {
        var result = CreateValidator().Validate(PluginId, ValidConfig());

        Assert.True(result.IsValid);
        Assert.Empty(result.Errors);
        Assert.Empty(result.Warnings);
    }

    [Fact]
    public void NoSchema_IsValid_WithWarning()
    {
        // This validator has no schema registered for PluginId, so the result stays valid with
        // exactly one NO_SCHEMA warning, even for an unknown key.
        var result = new ConfigValidator().Validate(PluginId, new Dictionary<string, object?> { ["x"] = 1 });

        Assert.True(result.IsValid);
        Assert.Equal("NO_SCHEMA", Assert.Single(result.Warnings).Code);
    }

    [Fact]
    public void MissingRequiredProperty_IsAnError_UnlessItHasADefault()
    {
        var config = ValidConfig();
        // Removing both required keys shows the split: name has no default and becomes an error,
        // while title falls back to its default and only warns.
        config.Remove("name");
        config.Remove("title");

        var result = CreateValidator().Validate(PluginId, config);

        Assert.False(result.IsValid);
        var error = Assert.Single(result.Errors);
        Assert.Equal(("name", "REQUIRED_PROPERTY_MISSING"), (error.Path, error.Code));
        var warning = Assert.Single(result.Warnings);
        Assert.Equal(("title", "USING_DEFAULT"), (warning.Path, warning.Code));
    }

    [Fact]
    public void TypeMismatch_IsTheOnlyErrorReported()
    {
        var config = ValidConfig();
        // The string "3" fails the Integer type check, and that mismatch must be the only error,
        // so no range check runs on a value of the wrong type; Actual holds the runtime type name
        // "String".
        config["count"] = "3";

        var result = CreateValidator().Validate(PluginId, config);

        Assert.False(result.IsValid);
        var error = Assert.Single(result.Errors);
        Assert.Equal(("count", "TYPE_MISMATCH", "String"), (error.Path, error.Code, error.Actual));
    }

    /// <summary>
    /// Each row breaks exactly one rule: 9 exceeds MaxValue 5, "a" is shorter than MinLength 2,
    /// "medium" is not in AllowedValues, "ABC" fails the lowercase pattern, and 3 makes the parity
    /// validator return false.
    /// </summary>
    [Theory]
    [InlineData("count", 9, "MAX_VALUE_VIOLATION")]
    [InlineData("name", "a", "MIN_LENGTH_VIOLATION")]
    [InlineData("mode", "medium", "VALUE_NOT_ALLOWED")]
    [InlineData("name", "ABC", "PATTERN_MISMATCH")]
    [InlineData("even", 3, "CUSTOM_VALIDATION_FAILED")]
    public void ConstraintViolation_IsReported(string key, object value, string code)
    {
        var config = ValidConfig();
        config[key] = value;

        var result = CreateValidator().Validate(PluginId, config);

        Assert.False(result.IsValid);
        var error = Assert.Single(result.Errors);
        Assert.Equal((key, code), (error.Path, error.Code));
        // Only the custom rule carries a message from the schema, so only that case checks
        // Message.
        if (code == "CUSTOM_VALIDATION_FAILED")
        {
            Assert.Equal("必须为偶数", error.Message);
        }
    }

    [Fact]
    public void UnknownProperty_IsWarned_WhenAdditionalPropertiesAreNotAllowed()
    {
        var config = ValidConfig();
        // AllowAdditionalProperties is false, so the extra key is reported, but as a warning;
        // IsValid stays true.
        config["extra"] = true;

        var result = CreateValidator().Validate(PluginId, config);

        Assert.True(result.IsValid);
        var warning = Assert.Single(result.Warnings);
        Assert.Equal(("extra", "UNKNOWN_PROPERTY"), (warning.Path, warning.Code));
    }
}
