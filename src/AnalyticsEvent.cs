using System;
using System.Collections.Generic;

/// <summary>
/// Analytics Event describes an action that will collected to your mobile analytics, along with its properties
/// and metrics.
/// </summary>
public class AnalyticsEvent
{
	/// <summary>
	/// Event with string attributes and numeric metrics. Names are limited to 50 characters and
	/// attribute values to 255.
	/// </summary>
	protected string _eventType;
	private static int MAX_KEY_SIZE = 50;
	private static int MAX_ATTRIB_VALUE_SIZE = 255;
	protected Dictionary<string, string> _attributes = new Dictionary<string, string>();
	protected Dictionary<string, double> _metrics = new Dictionary<string, double>();
	/// <summary>
	/// Only writes are locked. The All* properties return the live dictionaries, so readers must
	/// not enumerate them while another thread adds.
	/// </summary>
	protected System.Object _lock = new System.Object();
	
	/// <summary>
	/// Default constructor. Must set the event name after constructing event object.
	/// </summary>
	public AnalyticsEvent()
	{
	}
	
	/// <summary>
	/// Create an event with a type. Typical cases is to use the event type string of the format
	/// "com.companyname.appname.EVENT_NAME".
	/// </summary>
	/// <param name="eventType">Type of the event, typically of the format "com.companyname.appname.EVENT_NAME"</param>
	public AnalyticsEvent(String eventType)
	{
		this._eventType = eventType;
	}
	
	/// <summary>
	/// Gets or sets the type of the event, typically of the format "com.companyname.appname.EVENT_NAME".
	/// </summary>
	/// <value>The event type string.</value>
	public String EventType
	{
		get { return this._eventType;}
		set{this._eventType = value;}
	}

	/// <summary>
	/// Gets the dictionary of all the attributes.
	/// </summary>
	/// <value>The dictionary which represents all the string type attributes.</value>
	public Dictionary<string, string> AllAttributes{
		get { return _attributes; }
	}
	
	/// <summary>
	/// Gets the dictionary of all the metrics.
	/// </summary>
	/// <value>The dictionary which represents all the double type metrics.</value>
	public Dictionary<string, double> AllMetrics{
		get { return _metrics; }
	}

	/// <summary>
	/// Adds the attribute. Attribute Name format: can have at most 50 alphanumeric characters, '_', '-' or whitespace and it will be trimmed.
	/// </summary>
	/// <param name="attributeName">Name of the attribute of the max length of 50.</param>
	/// <param name="attributeValue">Value of the attribute of the max length of 255.</param>
	public void AddAttribute(String attributeName, String attributeValue)
	{
		// An empty string is rejected the same way as null, with ArgumentNullException.
		if (string.IsNullOrEmpty (attributeName))
		{
		    throw new ArgumentNullException("attributeName");
		}

		// Exactly 50 characters is allowed; 51 throws.
		if (attributeName.Length > MAX_KEY_SIZE)
		{
		    throw new ArgumentException("length of attributeName " + attributeName + " is more than " + MAX_KEY_SIZE);
		}

		if (string.IsNullOrEmpty (attributeValue))
		{
		    throw new ArgumentNullException("attributeValue");
		}

		if (attributeValue.Length > MAX_ATTRIB_VALUE_SIZE)
		{
		    throw new ArgumentException("length of attributeValue is more than " + MAX_ATTRIB_VALUE_SIZE);
		}

		lock (_lock)
		{
			// Adding a name that already exists replaces its earlier value.
			_attributes[attributeName] = attributeValue;
		}
	}

	/// <summary>
	/// Adds the metric. Metric Name format: can have at most 50 alphanumeric characters, '_', '-' or whitespace and it will be trimmed.
	/// </summary>
	/// <param name="metricName">Name of the metric of the max length of 50.</param>
	/// <param name="metricValue">Value of the metric in double format</param>
	public void AddMetric (String metricName, Double metricValue)
	{
		// Metric values are not range-checked; only the name is validated.
		if (string.IsNullOrEmpty (metricName))
		{
		    throw new ArgumentNullException("metricName");
		}

		if (metricName.Length > MAX_KEY_SIZE)
		{
		    throw new ArgumentException("length of the metricName " + metricName + " is more than " + MAX_KEY_SIZE);
		}

		lock(_lock)
		{
			// Adding a metric name that already exists overwrites the old value.
			_metrics[metricName] = metricValue;
		}
	}
}
