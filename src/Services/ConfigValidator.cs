/*
 * Checks plugin configuration dictionaries against schemas stored per plugin id. Schemas are
 * registered first with RegisterSchema; Validate then looks one up, checks required keys and
 * passes each known key to ValidateValue. ValidateValue runs a null check, then ValidateType, then
 * ValidateConstraints (which calls the string, number and array helpers), then an optional custom
 * delegate, and gathers everything into one ConfigValidationResult. The closing IsValid
 * assignments count only errors, so warnings stay advisory. Exceptions raised inside the type and
 * constraint checks become error entries instead of escaping.
 */
using JalvoTra.SDK.Interfaces;
using System.Collections;
using System.Text.RegularExpressions;

namespace JalvoTra.SDK.Services;

/// <summary>
/// 配置验证器实现
/// </summary>
public class ConfigValidator : IConfigValidator
{
    /// <summary>
    /// Maps a plugin id to its schema using the default string comparer, so ids are matched
    /// case-sensitively; Validate reads this map and RegisterSchema writes it.
    /// </summary>
    private readonly Dictionary<string, PluginConfigSchema> _schemas = new();

    /// <summary>
    /// 注册插件的配置架构
    /// </summary>
    public void RegisterSchema(string pluginId, PluginConfigSchema schema)
    {
        // Uses the indexer, so registering the same id twice replaces the earlier schema instead
        // of throwing.
        _schemas[pluginId] = schema;
    }

    /// <summary>
    /// 获取插件的配置架构
    /// </summary>
    public PluginConfigSchema? GetSchema(string pluginId)
    {
        // An unregistered id yields null rather than an exception.
        return _schemas.TryGetValue(pluginId, out var schema) ? schema : null;
    }

    /// <summary>
    /// 验证插件配置
    /// </summary>
    public ConfigValidationResult Validate(string pluginId, IDictionary<string, object?> config)
    {
        // A single result collects entries from the required-key pass and from every per-key
        // ValidateValue call.
        var result = new ConfigValidationResult();

        // With no schema, no key is checked at all; the result is valid and carries only the
        // NO_SCHEMA warning.
        if (!_schemas.TryGetValue(pluginId, out var schema))
        {
            // 没有架构定义，视为有效并给出警告
            result.IsValid = true;
            result.Warnings.Add(new ConfigValidationWarning
            {
                Code = "NO_SCHEMA",
                Message = $"插件 '{pluginId}' 没有注册配置架构",
                Suggestion = "考虑注册配置架构以获得更好的配置验证"
            });
            return result;
        }

        // 检查必需属性
        foreach (var required in schema.RequiredProperties)
        {
            // A key that is present but null counts as missing here. ContainsKey runs first, so
            // the indexer is never read for an absent key.
            if (!config.ContainsKey(required) || config[required] == null)
            {
                // A required key that has a non-null DefaultValue only raises a USING_DEFAULT
                // warning; without a default it becomes an error. Example: required "port" absent
                // with default 8080 gives a warning, and no default gives
                // REQUIRED_PROPERTY_MISSING.
                if (schema.Properties.TryGetValue(required, out var prop) && prop.DefaultValue != null)
                {
                    result.Warnings.Add(new ConfigValidationWarning
                    {
                        Path = required,
                        Code = "USING_DEFAULT",
                        Message = $"使用默认值: {prop.DefaultValue}",
                        Suggestion = $"在配置中添加 '{required}' 属性"
                    });
                }
                else
                {
                    // If the key is present with a null value, the per-key loop below also calls
                    // ValidateValue for it. When that property is marked IsRequired, a second
                    // VALUE_REQUIRED error is added for the same path.
                    result.Errors.Add(new ConfigValidationError
                    {
                        Path = required,
                        Code = "REQUIRED_PROPERTY_MISSING",
                        Message = $"缺少必需的配置属性: {required}"
                    });
                }
            }
        }

        // 验证每个配置属性
        foreach (var (key, value) in config)
        {
            // Keys with no property entry in the schema never reach ValidateValue, which would
            // report them as errors; here they produce at most a warning.
            if (!schema.Properties.TryGetValue(key, out var propSchema))
            {
                // When additional properties are allowed, an unknown key is skipped silently.
                if (!schema.AllowAdditionalProperties)
                {
                    result.Warnings.Add(new ConfigValidationWarning
                    {
                        Path = key,
                        Code = "UNKNOWN_PROPERTY",
                        Message = $"未定义的配置属性: {key}",
                        Suggestion = "从配置中移除该属性或在架构中添加定义"
                    });
                }
                continue;
            }

            // Each known key is checked on its own, so errors from several keys accumulate in one
            // result.
            var propResult = ValidateValue(schema, key, value);
            if (!propResult.IsValid)
            {
                // ValidateValue sets IsValid from its own error count, so this copies its errors
                // whenever there are any.
                result.Errors.AddRange(propResult.Errors);
            }
            // Warnings are copied even when the value is valid, for example a USING_DEFAULT raised
            // for a null optional value.
            result.Warnings.AddRange(propResult.Warnings);
        }

        // Validity is recomputed from the combined error list; warnings from both passes do not
        // affect it.
        result.IsValid = result.Errors.Count == 0;
        return result;
    }

    /// <summary>
    /// 验证单个配置值
    /// </summary>
    public ConfigValidationResult ValidateValue(PluginConfigSchema schema, string key, object? value)
    {
        // Can also be called directly with any schema, without going through Validate or the
        // registered map.
        var result = new ConfigValidationResult();

        // Called directly, an unknown key is an error here, unlike in Validate, where it is only a
        // warning.
        if (!schema.Properties.TryGetValue(key, out var propSchema))
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "UNKNOWN_PROPERTY",
                Message = $"未定义的配置属性: {key}"
            });
            return result;
        }

        // A null value skips the type, constraint and custom checks entirely.
        if (value == null)
        {
            // A null optional property with no DefaultValue returns with neither errors nor
            // warnings.
            if (propSchema.IsRequired)
            {
                result.Errors.Add(new ConfigValidationError
                {
                    Path = key,
                    Code = "VALUE_REQUIRED",
                    Message = "配置值不能为 null"
                });
            }
            else if (propSchema.DefaultValue != null)
            {
                result.Warnings.Add(new ConfigValidationWarning
                {
                    Path = key,
                    Code = "USING_DEFAULT",
                    Message = $"使用默认值: {propSchema.DefaultValue}"
                });
            }
            return result;
        }

        // 类型验证
        var typeResult = ValidateType(key, value, propSchema);
        if (!typeResult.IsValid)
        {
            result.Errors.AddRange(typeResult.Errors);
            return result; // 类型不匹配时，不再进行其他验证
        }

        // 约束验证
        var constraintResult = ValidateConstraints(key, value, propSchema);
        // Constraint errors do not stop the custom validator below, so one value can collect
        // errors from both.
        if (!constraintResult.IsValid)
        {
            result.Errors.AddRange(constraintResult.Errors);
        }
        // A CustomValidator delegate runs outside any try block, so an exception it throws reaches
        // the caller of ValidateValue.
        result.Warnings.AddRange(constraintResult.Warnings);

        // 自定义验证
        if (propSchema.CustomValidator != null && !propSchema.CustomValidator(value))
        {
            // Uses the schema's ValidationErrorMessage when set, otherwise a generic message, and
            // records the rejected value as Actual.
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "CUSTOM_VALIDATION_FAILED",
                Message = propSchema.ValidationErrorMessage ?? "自定义验证失败",
                Actual = value
            });
        }

        // Errors from the constraint and custom checks together decide the outcome.
        result.IsValid = result.Errors.Count == 0;
        return result;
    }

    /// <summary>
    /// 验证类型
    /// </summary>
    private ConfigValidationResult ValidateType(string key, object? value, ConfigPropertySchema schema)
    {
        // Each case below adds at most one error. A Type value with no matching case adds none.
        var result = ConfigValidationResult.Success();

        try
        {
            switch (schema.Type)
            {
                case ConfigPropertyType.String:
                    // Only an actual string passes. A number or bool is not converted to text.
                    if (value is not string)
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "TYPE_MISMATCH",
                            Message = "期望字符串类型",
                            Expected = "string",
                            Actual = value?.GetType().Name
                        });
                    }
                    break;

                case ConfigPropertyType.Integer:
                    // Only int and long count as integers. Values boxed as short, byte or decimal
                    // fail with TYPE_MISMATCH.
                    if (value is not int && value is not long)
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "TYPE_MISMATCH",
                            Message = "期望整数类型",
                            Expected = "int/long",
                            Actual = value?.GetType().Name
                        });
                    }
                    break;

                case ConfigPropertyType.Number:
                    // Accepts double, float, int and long. A decimal value fails this check.
                    if (value is not double && value is not float && value is not int && value is not long)
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "TYPE_MISMATCH",
                            Message = "期望数值类型",
                            Expected = "double/float/int/long",
                            Actual = value?.GetType().Name
                        });
                    }
                    break;

                case ConfigPropertyType.Boolean:
                    if (value is not bool)
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "TYPE_MISMATCH",
                            Message = "期望布尔类型",
                            Expected = "bool",
                            Actual = value?.GetType().Name
                        });
                    }
                    break;

                case ConfigPropertyType.Array:
                    // Any IEnumerable passes, and string implements IEnumerable, so a string value
                    // is accepted here as an array.
                    if (value is not Array && value is not IEnumerable)
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "TYPE_MISMATCH",
                            Message = "期望数组类型",
                            Expected = "Array/IEnumerable",
                            Actual = value?.GetType().Name
                        });
                    }
                    break;

                case ConfigPropertyType.Color:
                    // The value must be '#' followed by exactly 6 or 8 hex digits. "#1A2B3C" and
                    // "#FF1A2B3C" pass, while "#ABC" and "1A2B3C" fail. A non-string value also
                    // fails, and Actual holds the value itself rather than a type name.
                    if (value is not string colorStr || !Regex.IsMatch(colorStr, @"^#([A-Fa-f0-9]{6}|[A-Fa-f0-9]{8})$"))
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "INVALID_COLOR",
                            Message = "无效的颜色格式",
                            Expected = "#RRGGBB or #AARRGGBB",
                            Actual = value
                        });
                    }
                    break;

                case ConfigPropertyType.FilePath:
                    // Only emptiness and whitespace are checked; the path is not tested for
                    // existence or valid characters.
                    if (value is not string filePath || string.IsNullOrWhiteSpace(filePath))
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "INVALID_PATH",
                            Message = "文件路径不能为空",
                            Actual = value
                        });
                    }
                    break;

                case ConfigPropertyType.DirectoryPath:
                    if (value is not string dirPath || string.IsNullOrWhiteSpace(dirPath))
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "INVALID_PATH",
                            Message = "目录路径不能为空",
                            Actual = value
                        });
                    }
                    break;

                case ConfigPropertyType.Url:
                    if (value is not string urlStr || !Uri.TryCreate(urlStr, UriKind.Absolute, out _))
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "INVALID_URL",
                            Message = "无效的 URL 格式",
                            Expected = "Valid URL (e.g., https://example.com)",
                            Actual = value
                        });
                    }
                    break;

                case ConfigPropertyType.Hotkey:
                    // Like the path cases, only checks for a non-blank string, not a key syntax.
                    if (value is not string hotkeyStr || string.IsNullOrWhiteSpace(hotkeyStr))
                    {
                        result.Errors.Add(new ConfigValidationError
                        {
                            Path = key,
                            Code = "INVALID_HOTKEY",
                            Message = "热键不能为空",
                            Actual = value
                        });
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any exception from the checks above becomes a VALIDATION_EXCEPTION error carrying
            // the exception message.
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "VALIDATION_EXCEPTION",
                Message = $"验证时发生异常: {ex.Message}",
                Actual = value
            });
        }

        return result;
    }

    /// <summary>
    /// 验证约束
    /// </summary>
    private ConfigValidationResult ValidateConstraints(string key, object? value, ConfigPropertySchema schema)
    {
        // The checks below are independent, so one value can collect several errors, for example
        // both a length error and a pattern error.
        var result = ConfigValidationResult.Success();

        try
        {
            // 字符串长度验证
            if (schema.Type == ConfigPropertyType.String && value is string strValue)
            {
                ValidateStringConstraints(key, strValue, schema, result);
            }

            // 数值范围验证
            if (schema.Type == ConfigPropertyType.Integer || schema.Type == ConfigPropertyType.Number)
            {
                // Both Integer and Number are compared as double. Example: long 5 with MinValue 10
                // becomes 5.0 and yields MIN_VALUE_VIOLATION with Actual "5".
                var numValue = Convert.ToDouble(value);
                ValidateNumberConstraints(key, numValue, schema, result);
            }

            // 数组长度验证
            if (schema.Type == ConfigPropertyType.Array && value is IEnumerable enumerable)
            {
                // For a string that passed the Array type check, this enumerates its characters,
                // so the count is the string length.
                ValidateArrayConstraints(key, enumerable, schema, result);
            }

            // 允许的值列表验证
            if (schema.AllowedValues.Length > 0)
            {
                // Values are compared by their ToString text. An int 1 therefore matches an
                // allowed "1", and the match is case-sensitive.
                var valueStr = value?.ToString();
                if (!schema.AllowedValues.Any(v => v?.ToString() == valueStr))
                {
                    result.Errors.Add(new ConfigValidationError
                    {
                        Path = key,
                        Code = "VALUE_NOT_ALLOWED",
                        Message = $"值不在允许的列表中",
                        Expected = "[" + string.Join(", ", schema.AllowedValues.Select(v => v?.ToString())) + "]",
                        Actual = value
                    });
                }
            }

            // 模式匹配验证
            if (schema.Type == ConfigPropertyType.String && value is string str && schema.Pattern != null)
            {
                // Regex.IsMatch is not anchored by itself. Pattern "abc" matches "xabcx" unless
                // the pattern uses ^ and $. An invalid pattern throws and is reported through the
                // catch below.
                if (!Regex.IsMatch(str, schema.Pattern))
                {
                    result.Errors.Add(new ConfigValidationError
                    {
                        Path = key,
                        Code = "PATTERN_MISMATCH",
                        Message = $"值不匹配要求的模式",
                        Expected = schema.Pattern,
                        Actual = value
                    });
                }
            }
        }
        catch (Exception ex)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "CONSTRAINT_VALIDATION_EXCEPTION",
                Message = $"约束验证时发生异常: {ex.Message}",
                Actual = value
            });
        }

        return result;
    }

    /// <summary>
    /// Adds errors to the caller's result instead of returning one. MinLength and MaxLength are
    /// inclusive bounds, and either may be unset.
    /// </summary>
    private void ValidateStringConstraints(string key, string value, ConfigPropertySchema schema, ConfigValidationResult result)
    {
        if (schema.MinLength.HasValue && value.Length < schema.MinLength.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MIN_LENGTH_VIOLATION",
                Message = $"字符串长度小于最小值 {schema.MinLength.Value}",
                Expected = $"长度 >= {schema.MinLength.Value}",
                Actual = value.Length.ToString()
            });
        }

        if (schema.MaxLength.HasValue && value.Length > schema.MaxLength.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MAX_LENGTH_VIOLATION",
                Message = $"字符串长度超过最大值 {schema.MaxLength.Value}",
                Expected = $"长度 <= {schema.MaxLength.Value}",
                Actual = value.Length.ToString()
            });
        }
    }

    /// <summary>
    /// Bounds are inclusive: with MinValue 1 and MaxValue 10, the values 1 and 10 pass and 0 or
    /// 10.5 fail. Actual is the double's text.
    /// </summary>
    private void ValidateNumberConstraints(string key, double value, ConfigPropertySchema schema, ConfigValidationResult result)
    {
        if (schema.MinValue.HasValue && value < schema.MinValue.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MIN_VALUE_VIOLATION",
                Message = $"数值小于最小值 {schema.MinValue.Value}",
                Expected = $">= {schema.MinValue.Value}",
                Actual = value.ToString()
            });
        }

        if (schema.MaxValue.HasValue && value > schema.MaxValue.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MAX_VALUE_VIOLATION",
                Message = $"数值超过最大值 {schema.MaxValue.Value}",
                Expected = $"<= {schema.MaxValue.Value}",
                Actual = value.ToString()
            });
        }
    }

    /// <summary>
    /// Reuses MinValue and MaxValue as inclusive bounds on the element count, since the schema has
    /// no separate count fields.
    /// </summary>
    private void ValidateArrayConstraints(string key, IEnumerable value, ConfigPropertySchema schema, ConfigValidationResult result)
    {
        int count = 0;
        // Counts by full enumeration, so a lazy sequence is walked once here and again by any
        // later enumeration.
        foreach (var _ in value) count++;

        // Example: MinValue 2 with a one-element list yields MIN_COUNT_VIOLATION with Actual "1";
        // a three-element list passes.
        if (schema.MinValue.HasValue && count < schema.MinValue.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MIN_COUNT_VIOLATION",
                Message = $"数组元素数量少于最小值 {schema.MinValue.Value}",
                Expected = $">= {schema.MinValue.Value}",
                Actual = count.ToString()
            });
        }

        // With MaxValue 3, four elements fail while three pass, because the bound is inclusive.
        if (schema.MaxValue.HasValue && count > schema.MaxValue.Value)
        {
            result.Errors.Add(new ConfigValidationError
            {
                Path = key,
                Code = "MAX_COUNT_VIOLATION",
                Message = $"数组元素数量超过最大值 {schema.MaxValue.Value}",
                Expected = $"<= {schema.MaxValue.Value}",
                Actual = count.ToString()
            });
        }
    }
}
