/*
 * Rewrites the stored parameter XML of an email node into the parameter set of a newer email call.
 * Each public method deserializes its input with UpgradeConstants.DeserializeParameterXml and
 * reads fixed positions of the old layout. It then builds a ParameterCollection holding sessionId,
 * emailInfo and smtpServerName in that order, and returns what
 * UpgradeConstants.SerializeParameters makes of it. The methods differ in which old positions they
 * read and in how they fill emailInfo, a tree of nested DotNet.Member objects, yet all three emit
 * the same thirteen emailInfo members in the same order. The class keeps no state, so calls are
 * independent and may come in any order.
 */
namespace DalsaTix.Core.Upgrade
{
	using System;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.DotNet;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Variables;
	using DotNet = DalsaTix.Core.Model.DotNet;
	using System.Globalization;
	using member = DalsaTix.Core.Model.DotNetController.member;
	using parameters = DalsaTix.Core.Model.DotNetController.parameters;

	/// <summary>
	/// Each method runs on its own from deserialization to serialization and none calls another.
	/// Each indexes its own fixed positions, so the method used must match the layout of the XML
	/// passed in.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
	public class EmailNodeConvertor
	{

		/// <summary>
		/// Converts the layout in which param[0] gives subject, body, priority and format in member
		/// slots 0 to 3 and param[1].member[0] is the sender. param[2], param[3] and param[4] list
		/// To, CC and BCC recipients, param[5] lists attachments, and param[7] and param[6] list
		/// subject and body variables, in that crossed order. Recipient and attachment entries are
		/// pairs in member1, slot 0 the numeric type and slot 1 the target. param[0], param[1] and
		/// its first member are read with no null check, so input lacking them throws; a null list
		/// in param[2] to param[7] just yields an empty array.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
		public string GetEmailNodeParameterMappingsXml(string parameterXml)
		{
			//  Convert an old parameter set to work for the new system libary Object call
			parameters paramValue = UpgradeConstants.DeserializeParameterXml(parameterXml);
			// param collects the output in the order it is added: sessionId now, emailInfo once
			// its member tree is complete, then smtpServerName just before serializing.
			ParameterCollection param = new ParameterCollection();
			//  Old Parameter Layout
			//  sessionid : SPP_SYSTEM_SESSION_ID
			//  => This converts to a static parameter value that is filled in by the system.
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"sessionId",
					Field = @"SPP_SYSTEM_SESSION_ID",
					Source = @"SPP_SYSTEM_SESSION_ID",
					Value = @"SPP_SYSTEM_SESSION_ID"
				});

			//  Email 
			DalsaTix.Core.Model.DotNet.Parameter parameter = new DalsaTix.Core.Model.DotNet.Parameter();
			parameter.Direction = @"in";
			parameter.DataType = @"Agility.Sdk.Model.Email.EmailInfo";
			parameter.Name = @"emailInfo";
			// paramMembers gathers the thirteen emailInfo members in output order; it is attached
			// to the parameter only after the last one, BodyVariables, has been added.
			MemberCollection paramMembers = new MemberCollection();

			// FromField is typed as a Recipient array but receives exactly one Recipient, built
			// from param[1].member[0]; any further entries in param[1] are ignored.
			DotNet.Member memberEmailInfo = new DotNet.Member();
			memberEmailInfo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberEmailInfo.Name = @"FromField";
			memberEmailInfo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };

			DotNet.Member memberFrom = new DotNet.Member();
			memberFrom.MemberType = @"Agility.Sdk.Model.Email.Recipient";
			MemberCollection memberFrom_members = new MemberCollection();
			DotNet.Member memberFromType = new DotNet.Member();
			memberFromType.MemberType = @"System.Int16";
			memberFromType.Name = @"RecipientType";
			memberFromType.Source = @"inline";
			// RecipientType keeps the old slot-0 text as an inline value; nothing here checks that
			// it parses as Int16, so whatever string the old data holds passes through.
			memberFromType.Value = paramValue.param[1].member[0].member1[0].value;
			DotNet.Member memberFromTarget = new DotNet.Member();
			memberFromTarget.MemberType = @"System.String";
			memberFromTarget.Name = @"EmailTarget";
			// Source, Field and Value of the target are copied together from slot 1, so the old
			// sender's binding carries over unchanged rather than being reduced to its value.
			memberFromTarget.Source = paramValue.param[1].member[0].member1[1].source;
			memberFromTarget.Field = paramValue.param[1].member[0].member1[1].field;
			memberFromTarget.Value = paramValue.param[1].member[0].member1[1].value;
			// Type is added before target, the same order used for every Recipient and
			// EmailAttachment built in this class.
			memberFrom_members.Add(memberFromType); // Add the member to the collection
			memberFrom_members.Add(memberFromTarget); // Add the member to the collection
			memberFrom.SubMember = memberFrom_members;
			memberEmailInfo.SubMember.Add(memberFrom);

			paramMembers.Add(memberEmailInfo);

			// ToField gets an empty SubMember collection up front, so it is emitted even when the
			// old To list is null or empty.
			DotNet.Member memberTo = new DotNet.Member();
			memberTo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberTo.Name = @"ToField";
			memberTo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[2].member != null)
			{
				// Each old To entry becomes one Recipient in list order: two entries give two
				// Recipient children, each holding RecipientType from member1[0] and EmailTarget
				// from member1[1]. An entry with fewer than two member1 slots fails with an
				// exception.
				foreach (member toRecipient in paramValue.param[2].member)
				{
					DotNet.Member memberToRecipients = new DotNet.Member();
					memberToRecipients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberTo_members = new MemberCollection();
					DotNet.Member memberToType = new DotNet.Member();
					memberToType.MemberType = @"System.Int16";
					memberToType.Name = @"RecipientType";
					memberToType.Source = @"inline";
					memberToType.Value = toRecipient.member1[0].value;
					DotNet.Member memberToTarget = new DotNet.Member();
					memberToTarget.MemberType = @"System.String";
					memberToTarget.Name = @"EmailTarget";
					memberToTarget.Source = toRecipient.member1[1].source;
					memberToTarget.Value = toRecipient.member1[1].value;
					memberToTarget.Field = toRecipient.member1[1].field;
					memberTo_members.Add(memberToType); // Add the member to the collection
					memberTo_members.Add(memberToTarget); // Add the member to the collection
					memberToRecipients.SubMember = memberTo_members;
					memberTo.SubMember.Add(memberToRecipients);
				}
			}

			paramMembers.Add(memberTo);

			// CCField repeats the To conversion on param[3]; a null list leaves an empty but
			// present CCField.
			DotNet.Member memberCC = new DotNet.Member();
			memberCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberCC.Name = @"CCField";
			memberCC.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[3].member != null)
			{
				foreach (member ccRecipient in paramValue.param[3].member)
				{
					DotNet.Member memberCCRecipients = new DotNet.Member();
					memberCCRecipients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberCC_members = new MemberCollection();
					DotNet.Member memberCCType = new DotNet.Member();
					memberCCType.MemberType = @"System.Int16";
					memberCCType.Name = @"RecipientType";
					memberCCType.Source = @"inline";
					memberCCType.Value = ccRecipient.member1[0].value;
					DotNet.Member memberCCTarget = new DotNet.Member();
					memberCCTarget.MemberType = @"System.String";
					memberCCTarget.Name = @"EmailTarget";
					memberCCTarget.Source = ccRecipient.member1[1].source;
					memberCCTarget.Value = ccRecipient.member1[1].value;
					memberCCTarget.Field = ccRecipient.member1[1].field;
					memberCC_members.Add(memberCCType); // Add the member to the collection
					memberCC_members.Add(memberCCTarget); // Add the member to the collection
					memberCCRecipients.SubMember = memberCC_members;
					memberCC.SubMember.Add(memberCCRecipients);
				}
			}

			paramMembers.Add(memberCC);

			DotNet.Member memberBCC = new DotNet.Member();
			memberBCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberBCC.Name = @"BccField";
			memberBCC.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// BccField repeats the same conversion on param[4], again one Recipient per old entry.
			if (paramValue.param[4].member != null)
			{
				foreach (member bcc in paramValue.param[4].member)
				{
					DotNet.Member memberBccRecpients = new DotNet.Member();
					memberBccRecpients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberBCC_members = new MemberCollection();
					DotNet.Member memberBCCType = new DotNet.Member();
					memberBCCType.MemberType = @"System.Int16";
					memberBCCType.Name = @"RecipientType";
					memberBCCType.Source = @"inline";
					memberBCCType.Value = bcc.member1[0].value;
					DotNet.Member memberBCCTarget = new DotNet.Member();
					memberBCCTarget.MemberType = @"System.String";
					memberBCCTarget.Name = @"EmailTarget";
					memberBCCTarget.Source = bcc.member1[1].source;
					memberBCCTarget.Value = bcc.member1[1].value;
					memberBCCTarget.Field = bcc.member1[1].field;
					memberBCC_members.Add(memberBCCType); // Add the member to the collection
					memberBCC_members.Add(memberBCCTarget); // Add the member to the collection
					memberBccRecpients.SubMember = memberBCC_members;
					memberBCC.SubMember.Add(memberBccRecpients);
				}
			}

			paramMembers.Add(memberBCC);

			// Attachments use the same pair shape as recipients but under the names AttachmentType
			// and Attachment inside each EmailAttachment, read from param[5].
			DotNet.Member memberAttachments = new DotNet.Member();
			memberAttachments.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment[]";
			memberAttachments.Name = @"Attachments";
			memberAttachments.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[5].member != null)
			{
				foreach (member attachmentParam in paramValue.param[5].member)
				{
					DotNet.Member memberAttachment = new DotNet.Member();
					memberAttachment.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment";
					MemberCollection memberAttach_members = new MemberCollection();
					DotNet.Member memberAttachmentType = new DotNet.Member();
					memberAttachmentType.MemberType = @"System.Int16";
					memberAttachmentType.Name = @"AttachmentType";
					memberAttachmentType.Source = @"inline";
					// AttachmentType is taken as text from slot 0; the attachment target in slot 1
					// keeps its source, value and field together.
					memberAttachmentType.Value = attachmentParam.member1[0].value;
					DotNet.Member memberAttachmentTarget = new DotNet.Member();
					memberAttachmentTarget.Name = @"Attachment";
					memberAttachmentTarget.MemberType = @"System.String";
					memberAttachmentTarget.Source = attachmentParam.member1[1].source;
					memberAttachmentTarget.Value = attachmentParam.member1[1].value;
					memberAttachmentTarget.Field = attachmentParam.member1[1].field;
					memberAttach_members.Add(memberAttachmentType); // Add the member to the collection
					memberAttach_members.Add(memberAttachmentTarget); // Add the member to the collection
					memberAttachment.SubMember = memberAttach_members;
					memberAttachments.SubMember.Add(memberAttachment);
				}
			}

			paramMembers.Add(memberAttachments);

			DotNet.Member memberSubject = new DotNet.Member();
			memberSubject.MemberType = @"System.String";
			memberSubject.Name = @"Subject";
			memberSubject.Source = "inline";
			// Subject takes only the old value, as a literal inline string; the source and field
			// of param[0].member[0] are dropped here, unlike the recipient targets.
			memberSubject.Value = paramValue.param[0].member[0].value;
			paramMembers.Add(memberSubject);

			DotNet.Member memberBody = new DotNet.Member();
			memberBody.MemberType = @"System.String";
			memberBody.Name = @"Body";
			memberBody.Source = "inline";
			// Body follows the same rule with param[0].member[1], keeping only its value.
			memberBody.Value = paramValue.param[0].member[1].value;
			paramMembers.Add(memberBody);

			DotNet.Member memberImportance = new DotNet.Member();
			memberImportance.MemberType = @"System.Int16";
			memberImportance.Name = @"Importance";
			memberImportance.Source = @"inline";
			// Importance starts at 3 and is lowered only by an exact match against a priority
			// name: Low gives 0, Normal 1, High 2. For example, an old value equal to
			// EmailPriority.High.ToString() gives 2, written as "2". Any other text keeps 3, even
			// text that differs only in letter case, because == on strings is ordinal.
			short importance = (short)3;
			if (paramValue.param[0].member[2].value == EmailPriority.Low.ToString())
			{
				importance = 0;
			}
			else if (paramValue.param[0].member[2].value == EmailPriority.Normal.ToString())
			{
				importance = 1;
			}
			else if (paramValue.param[0].member[2].value == EmailPriority.High.ToString())
			{
				importance = 2;
			}

			// The stored text is one of "0" to "3", formatted with the invariant culture.
			memberImportance.Value = importance.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberImportance);

			DotNet.Member memberDynamicImportance = new DotNet.Member();
			memberDynamicImportance.MemberType = @"System.String";
			memberDynamicImportance.Name = @"DynamicImportance";
			memberDynamicImportance.Source = @"inline";
			memberDynamicImportance.Value = string.Empty;
			// Only when no priority name matched, leaving importance at 3, is the old priority
			// entry carried into DynamicImportance with its own source, value and field. After a
			// match, DynamicImportance stays an empty inline string. E.g. a value naming no
			// priority gives Importance "3" plus that value here.
			if (paramValue.param[0].member[2] != null && importance == 3)
			{
				memberDynamicImportance.Source = paramValue.param[0].member[2].source;
				memberDynamicImportance.Value = paramValue.param[0].member[2].value;
				memberDynamicImportance.Field = paramValue.param[0].member[2].field;
			}

			paramMembers.Add(memberDynamicImportance);

			DotNet.Member memberFormat = new DotNet.Member();
			memberFormat.MemberType = @"System.Int16";
			memberFormat.Name = @"Format";
			memberFormat.Source = @"inline";
			// Format uses the same scheme with one fewer level: 2 by default, Text gives 0, Html
			// gives 1, compared exactly against the EmailFormat names as for importance.
			short format = (short)2;
			if (paramValue.param[0].member[3].value == EmailFormat.Text.ToString())
			{
				format = 0;
			}
			else if (paramValue.param[0].member[3].value == EmailFormat.Html.ToString())
			{
				format = 1;
			}

			// Written as "0", "1" or "2" with the invariant culture.
			memberFormat.Value = format.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberFormat);

			DotNet.Member memberDynamicFormat = new DotNet.Member();
			memberDynamicFormat.MemberType = @"System.String";
			memberDynamicFormat.Name = @"DynamicFormat";
			memberDynamicFormat.Source = @"inline";
			memberDynamicFormat.Value = string.Empty;
			// An unmatched format, 2, moves the old format entry with its source, value and field
			// into DynamicFormat; a matched one leaves DynamicFormat empty and inline.
			if (paramValue.param[0].member[3] != null && format == 2)
			{
				memberDynamicFormat.Source = paramValue.param[0].member[3].source;
				memberDynamicFormat.Value = paramValue.param[0].member[3].value;
				memberDynamicFormat.Field = paramValue.param[0].member[3].field;
			}

			paramMembers.Add(memberDynamicFormat);

			// SubjectVariables comes from param[7], while BodyVariables below comes from param[6];
			// swapping these indexes would swap the two variable lists.
			DotNet.Member memberSubjectVariables = new DotNet.Member();
			memberSubjectVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberSubjectVariables.Name = @"SubjectVariables";
			memberSubjectVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[7].member != null)
			{
				foreach (member subjectvar in paramValue.param[7].member)
				{
					DotNet.Member memberSubjectVariable = new DotNet.Member();
					memberSubjectVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberSubjectVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberSubjectVariableId = new DotNet.Member();
					memberSubjectVariableId.MemberType = @"System.String";
					memberSubjectVariableId.Name = @"Id";
					memberSubjectVariableId.Source = "inline";
					// Only slot 1 of each variable entry is read; slot 0 is ignored, and the
					// slot-1 value serves as both the Id and the bound value.
					memberSubjectVariableId.Value = subjectvar.member1[1].value;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableId);
					DotNet.Member memberSubjectVariableValue = new DotNet.Member();
					memberSubjectVariableValue.MemberType = @"System.Object";
					memberSubjectVariableValue.Name = @"Value";
					// The chained assignment runs right to left, so Source, Value and Field all
					// hold the same slot-1 text; e.g. an entry whose slot 1 is "X" yields Id "X"
					// and a Value member with Source, Value and Field all "X".
					memberSubjectVariableValue.Field = memberSubjectVariableValue.Value = memberSubjectVariableValue.Source = subjectvar.member1[1].value;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableValue);
					memberSubjectVariables.SubMember.Add(memberSubjectVariable);
				}
			}

			paramMembers.Add(memberSubjectVariables);

			DotNet.Member memberBodyVariables = new DotNet.Member();
			memberBodyVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberBodyVariables.Name = @"BodyVariables";
			memberBodyVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// BodyVariables repeats the same InputVariable construction on param[6], one entry per
			// old variable.
			if (paramValue.param[6].member != null)
			{
				foreach (member bodyvar in paramValue.param[6].member)
				{
					DotNet.Member memberBodyVariable = new DotNet.Member();
					memberBodyVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberBodyVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberBodyVariableId = new DotNet.Member();
					memberBodyVariableId.MemberType = @"System.String";
					memberBodyVariableId.Name = @"Id";
					memberBodyVariableId.Source = "inline";
					memberBodyVariableId.Value = bodyvar.member1[1].value;
					memberBodyVariable.SubMember.Add(memberBodyVariableId);
					DotNet.Member memberBodyVariableValue = new DotNet.Member();
					memberBodyVariableValue.MemberType = @"System.Object";
					memberBodyVariableValue.Name = @"Value";
					memberBodyVariableValue.Field =
						memberBodyVariableValue.Value =
						memberBodyVariableValue.Source = bodyvar.member1[1].value;
					memberBodyVariable.SubMember.Add(memberBodyVariableValue);
					memberBodyVariables.SubMember.Add(memberBodyVariable);
				}
			}

			paramMembers.Add(memberBodyVariables);

			// Attaching paramMembers only now, after BodyVariables, keeps the emailInfo member
			// order exactly as added above.
			parameter.Member = paramMembers;
			// emailInfo goes in second, after sessionId; smtpServerName, bound statically to
			// SPP_SMTP_SERVER, follows before the collection is serialized.
			param.Add(parameter);

			//  Email Server
			//  This is an EmailServer node and we need to get the name of the server out of System.Config to give it a constant value
			//  smtp : SPP_SMTP_SERVER
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"smtpServerName",
					Field = @"SPP_SMTP_SERVER",
					Source = @"SPP_SMTP_SERVER",
					Value = @"SPP_SMTP_SERVER"
				});

			//  Done.
			return UpgradeConstants.SerializeParameters(param);
		}

		/// <summary>
		/// Converts the short send-email layout. param[0] holds six single entries in member slots
		/// 0 to 5: the sender target, the To target, subject, body, priority and format. param[1]
		/// holds the attachment list. The layout has no CC, BCC or variable lists, so subject and
		/// body variables are derived from the subject and body entries themselves. param[0] and
		/// all six slots are read without null checks; only the attachment list may be null.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
		public string GetEmailNodeParameterMappingsXmlForSendEmail(string parameterXml)
		{
			//  Convert an old parameter set to work for the new system libary Object call
			parameters paramValue = UpgradeConstants.DeserializeParameterXml(parameterXml);
			// Output order matches the other conversions: sessionId, emailInfo, smtpServerName.
			ParameterCollection param = new ParameterCollection();
			//  Old Parameter Layout
			//  sessionid : SPP_SYSTEM_SESSION_ID
			//  => This converts to a static parameter value that is filled in by the system.
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"sessionId",
					Field = @"SPP_SYSTEM_SESSION_ID",
					Source = @"SPP_SYSTEM_SESSION_ID",
					Value = @"SPP_SYSTEM_SESSION_ID"
				});

			//  Email 
			DalsaTix.Core.Model.DotNet.Parameter parameter = new DalsaTix.Core.Model.DotNet.Parameter();
			parameter.Direction = @"in";
			parameter.DataType = @"Agility.Sdk.Model.Email.EmailInfo";
			parameter.Name = @"emailInfo";
			MemberCollection paramMembers = new MemberCollection();

			DotNet.Member memberEmailInfo = new DotNet.Member();
			memberEmailInfo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberEmailInfo.Name = @"FromField";
			memberEmailInfo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };

			DotNet.Member memberFrom = new DotNet.Member();
			memberFrom.MemberType = @"Agility.Sdk.Model.Email.Recipient";
			MemberCollection memberFrom_members = new MemberCollection();
			DotNet.Member memberFromType = new DotNet.Member();
			memberFromType.MemberType = @"System.Int16";
			memberFromType.Name = @"RecipientType";
			memberFromType.Source = @"inline";
			// The sender's RecipientType is fixed at "0" because this layout stores only a target
			// for it; the To recipient below gets the same fixed type.
			memberFromType.Value = @"0";
			DotNet.Member memberFromTarget = new DotNet.Member();
			memberFromTarget.MemberType = @"System.String";
			memberFromTarget.Name = @"EmailTarget";
			// Slot 0 supplies the sender's source, field and value as one set.
			memberFromTarget.Source = paramValue.param[0].member[0].source;
			memberFromTarget.Field = paramValue.param[0].member[0].field;
			memberFromTarget.Value = paramValue.param[0].member[0].value;
			memberFrom_members.Add(memberFromType); // Add the member to the collection
			memberFrom_members.Add(memberFromTarget); // Add the member to the collection
			memberFrom.SubMember = memberFrom_members;
			memberEmailInfo.SubMember.Add(memberFrom);

			paramMembers.Add(memberEmailInfo);

			DotNet.Member memberTo = new DotNet.Member();
			memberTo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberTo.Name = @"ToField";
			memberTo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// Exactly one To Recipient is built, from slot 1, so ToField here holds a single
			// entry, unlike the list-driven conversions.
			DotNet.Member memberToRecipients = new DotNet.Member();
			memberToRecipients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
			MemberCollection memberTo_members = new MemberCollection();
			DotNet.Member memberToType = new DotNet.Member();
			memberToType.MemberType = @"System.Int16";
			memberToType.Name = @"RecipientType";
			memberToType.Source = @"inline";
			memberToType.Value = @"0";
			DotNet.Member memberToTarget = new DotNet.Member();
			memberToTarget.MemberType = @"System.String";
			memberToTarget.Name = @"EmailTarget";
			memberToTarget.Source = paramValue.param[0].member[1].source;
			memberToTarget.Value = paramValue.param[0].member[1].value;
			memberToTarget.Field = paramValue.param[0].member[1].field;
			memberTo_members.Add(memberToType); // Add the member to the collection
			memberTo_members.Add(memberToTarget); // Add the member to the collection
			memberToRecipients.SubMember = memberTo_members;
			memberTo.SubMember.Add(memberToRecipients);

			paramMembers.Add(memberTo);

			// CCField and BccField are added with type and name only and no SubMember collection
			// assigned, so they carry no recipients.
			DotNet.Member memberCC = new DotNet.Member();
			memberCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberCC.Name = @"CCField";
			paramMembers.Add(memberCC);

			DotNet.Member memberBCC = new DotNet.Member();
			memberBCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberBCC.Name = @"BccField";
			paramMembers.Add(memberBCC);

			DotNet.Member memberAttachments = new DotNet.Member();
			memberAttachments.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment[]";
			memberAttachments.Name = @"Attachments";
			memberAttachments.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// Attachments are read from param[1] with the same pair shape, AttachmentType from
			// member1[0] and Attachment from member1[1]; a null list yields an empty array.
			if (paramValue.param[1].member != null)
			{
				foreach (member attachmentParam in paramValue.param[1].member)
				{
					DotNet.Member memberAttachment = new DotNet.Member();
					memberAttachment.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment";
					MemberCollection memberAttach_members = new MemberCollection();
					DotNet.Member memberAttachmentType = new DotNet.Member();
					memberAttachmentType.MemberType = @"System.Int16";
					memberAttachmentType.Name = @"AttachmentType";
					memberAttachmentType.Source = @"inline";
					memberAttachmentType.Value = attachmentParam.member1[0].value;
					DotNet.Member memberAttachmentTarget = new DotNet.Member();
					memberAttachmentTarget.Name = @"Attachment";
					memberAttachmentTarget.MemberType = @"System.String";
					memberAttachmentTarget.Source = attachmentParam.member1[1].source;
					memberAttachmentTarget.Value = attachmentParam.member1[1].value;
					memberAttachmentTarget.Field = attachmentParam.member1[1].field;
					memberAttach_members.Add(memberAttachmentType); // Add the member to the collection
					memberAttach_members.Add(memberAttachmentTarget); // Add the member to the collection
					memberAttachment.SubMember = memberAttach_members;
					memberAttachments.SubMember.Add(memberAttachment);
				}
			}

			paramMembers.Add(memberAttachments);

			DotNet.Member memberSubject = new DotNet.Member();
			memberSubject.MemberType = @"System.String";
			memberSubject.Name = @"Subject";
			memberSubject.Source = "inline";
			// subject starts as the literal old value and changes only when that entry's value
			// equals its source. Then the value is recorded as a VariableIdentity and Subject
			// becomes the placeholder "{0}". E.g. value "V1" with source "V1" gives Subject "{0}"
			// and one SubjectVariables entry with Id "V1". Value "Hi" with a different source
			// gives Subject "Hi" and no variables.
			var subject = paramValue.param[0].member[2].value;
			// variables ends with zero or one entry, decided by the single check below.
			VariableIdentityCollection variables = new VariableIdentityCollection();
			if (paramValue.param[0].member[2].value == paramValue.param[0].member[2].source)
			{
				VariableIdentity subjectVar = new VariableIdentity { Id = paramValue.param[0].member[2].value };
				variables.Add(subjectVar);
				subject = "{0}";
			}

			memberSubject.Value = subject;
			paramMembers.Add(memberSubject);



			DotNet.Member memberBody = new DotNet.Member();
			memberBody.MemberType = @"System.String";
			memberBody.Name = @"Body";
			memberBody.Source = "inline";
			// Body applies the same value-equals-source rule to slot 3, collecting into
			// variablesb. Subject and body are checked independently, so either, both or neither
			// may become "{0}".
			var body = paramValue.param[0].member[3].value;
			VariableIdentityCollection variablesb = new VariableIdentityCollection();
			if (paramValue.param[0].member[3].value == paramValue.param[0].member[3].source)
			{
				VariableIdentity subjectVar = new VariableIdentity { Id = paramValue.param[0].member[3].value };
				variablesb.Add(subjectVar);
				body = "{0}";
			}

			memberBody.Value = body;
			paramMembers.Add(memberBody);

			DotNet.Member memberImportance = new DotNet.Member();
			memberImportance.MemberType = @"System.Int16";
			memberImportance.Name = @"Importance";
			memberImportance.Source = @"inline";
			// Importance reads slot 4 with the same exact-name mapping: Low 0, Normal 1, High 2,
			// anything else 3.
			short importance = (short)3;
			if (paramValue.param[0].member[4].value == EmailPriority.Low.ToString())
			{
				importance = 0;
			}
			else if (paramValue.param[0].member[4].value == EmailPriority.Normal.ToString())
			{
				importance = 1;
			}
			else if (paramValue.param[0].member[4].value == EmailPriority.High.ToString())
			{
				importance = 2;
			}

			memberImportance.Value = importance.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberImportance);

			// DynamicImportance is empty in this conversion even when importance is 3. An
			// unmatched priority therefore leaves only Importance "3", and the old priority text
			// is not carried over.
			DotNet.Member memberDynamicImportance = new DotNet.Member();
			memberDynamicImportance.MemberType = @"System.String";
			memberDynamicImportance.Name = @"DynamicImportance";
			memberDynamicImportance.Source = @"inline";
			memberDynamicImportance.Value = string.Empty;
			paramMembers.Add(memberDynamicImportance);

			DotNet.Member memberFormat = new DotNet.Member();
			memberFormat.MemberType = @"System.Int16";
			memberFormat.Name = @"Format";
			memberFormat.Source = @"inline";
			// Format reads slot 5: Text 0, Html 1, anything else 2.
			short format = (short)2;
			if (paramValue.param[0].member[5].value == EmailFormat.Text.ToString())
			{
				format = 0;
			}
			else if (paramValue.param[0].member[5].value == EmailFormat.Html.ToString())
			{
				format = 1;
			}

			memberFormat.Value = format.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberFormat);

			// DynamicFormat likewise stays empty whatever the format, with Field also set to the
			// empty string.
			DotNet.Member memberDynamicFormat = new DotNet.Member();
			memberDynamicFormat.MemberType = @"System.String";
			memberDynamicFormat.Name = @"DynamicFormat";
			memberDynamicFormat.Source = @"inline";
			memberDynamicFormat.Value = string.Empty;
			memberDynamicFormat.Field = string.Empty;
			paramMembers.Add(memberDynamicFormat);

			DotNet.Member memberSubjectVariables = new DotNet.Member();
			memberSubjectVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberSubjectVariables.Name = @"SubjectVariables";
			memberSubjectVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// The loop runs at most once, since variables got at most one entry; with none,
			// SubjectVariables is an empty array.
			if (variables != null)
			{
				foreach (VariableIdentity subjectvar in variables)
				{
					DotNet.Member memberSubjectVariable = new DotNet.Member();
					memberSubjectVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberSubjectVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberSubjectVariableId = new DotNet.Member();
					memberSubjectVariableId.MemberType = @"System.String";
					memberSubjectVariableId.Name = @"Id";
					memberSubjectVariableId.Source = "inline";
					memberSubjectVariableId.Value = subjectvar.Id;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableId);
					DotNet.Member memberSubjectVariableValue = new DotNet.Member();
					memberSubjectVariableValue.MemberType = @"System.Object";
					memberSubjectVariableValue.Name = @"Value";
					// The variable id fills Id and, through the right-to-left chained assignment,
					// Source, Value and Field of the Value member alike.
					memberSubjectVariableValue.Field = memberSubjectVariableValue.Value = memberSubjectVariableValue.Source = subjectvar.Id;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableValue);
					memberSubjectVariables.SubMember.Add(memberSubjectVariable);
				}
			}

			paramMembers.Add(memberSubjectVariables);

			DotNet.Member memberBodyVariables = new DotNet.Member();
			memberBodyVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberBodyVariables.Name = @"BodyVariables";
			memberBodyVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// BodyVariables is built the same way from variablesb, again with zero or one entry.
			if (variablesb != null)
			{
				foreach (VariableIdentity bodyvar in variablesb)
				{
					DotNet.Member memberBodyVariable = new DotNet.Member();
					memberBodyVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberBodyVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberBodyVariableId = new DotNet.Member();
					memberBodyVariableId.MemberType = @"System.String";
					memberBodyVariableId.Name = @"Id";
					memberBodyVariableId.Source = "inline";
					memberBodyVariableId.Value = bodyvar.Id;
					memberBodyVariable.SubMember.Add(memberBodyVariableId);
					DotNet.Member memberBodyVariableValue = new DotNet.Member();
					memberBodyVariableValue.MemberType = @"System.Object";
					memberBodyVariableValue.Name = @"Value";
					memberBodyVariableValue.Field =
						memberBodyVariableValue.Value =
						memberBodyVariableValue.Source = bodyvar.Id;
					memberBodyVariable.SubMember.Add(memberBodyVariableValue);
					memberBodyVariables.SubMember.Add(memberBodyVariable);
				}
			}

			paramMembers.Add(memberBodyVariables);

			// emailInfo is complete here, in the same thirteen-member order as the other
			// conversions, and joins param after sessionId.
			parameter.Member = paramMembers;
			param.Add(parameter);

			//  Email Server
			//  This is an EmailServer node and we need to get the name of the server out of System.Config to give it a constant value
			//  smtp : SPP_SMTP_SERVER
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"smtpServerName",
					Field = @"SPP_SMTP_SERVER",
					Source = @"SPP_SMTP_SERVER",
					Value = @"SPP_SMTP_SERVER"
				});

			//  Done.
			return UpgradeConstants.SerializeParameters(param);
		}

		/// <summary>
		/// Converts a mixed layout. Sender, To, CC, BCC and attachments come from param[1] to
		/// param[5], and priority and format from param[0] slots 2 and 3, all as in
		/// GetEmailNodeParameterMappingsXml. Subject and body also sit in param[0] slots 0 and 1,
		/// but are turned into variables by the value-equals-source rule of
		/// GetEmailNodeParameterMappingsXmlForSendEmail, and param[6] and param[7] are not read.
		/// param[0], param[1] and its first member are read without null checks; the lists in
		/// param[2] to param[5] may be null.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is Ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
		public string GetEmailNodeParameterMappingsXmlForSendEmail2(string parameterXml)
		{
			//  Convert an old parameter set to work for the new system libary Object call
			parameters paramValue = UpgradeConstants.DeserializeParameterXml(parameterXml);
			ParameterCollection param = new ParameterCollection();
			//  Old Parameter Layout
			//  sessionid : SPP_SYSTEM_SESSION_ID
			//  => This converts to a static parameter value that is filled in by the system.
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"sessionId",
					Field = @"SPP_SYSTEM_SESSION_ID",
					Source = @"SPP_SYSTEM_SESSION_ID",
					Value = @"SPP_SYSTEM_SESSION_ID"
				});

			//  Email 
			DalsaTix.Core.Model.DotNet.Parameter parameter = new DalsaTix.Core.Model.DotNet.Parameter();
			parameter.Direction = @"in";
			parameter.DataType = @"Agility.Sdk.Model.Email.EmailInfo";
			parameter.Name = @"emailInfo";
			MemberCollection paramMembers = new MemberCollection();

			DotNet.Member memberEmailInfo = new DotNet.Member();
			memberEmailInfo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberEmailInfo.Name = @"FromField";
			memberEmailInfo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };

			DotNet.Member memberFrom = new DotNet.Member();
			memberFrom.MemberType = @"Agility.Sdk.Model.Email.Recipient";
			MemberCollection memberFrom_members = new MemberCollection();
			DotNet.Member memberFromType = new DotNet.Member();
			memberFromType.MemberType = @"System.Int16";
			memberFromType.Name = @"RecipientType";
			memberFromType.Source = @"inline";
			// The single sender comes from param[1].member[0] with its slot-0 type and slot-1
			// target, not with the fixed type "0" of the send-email layout.
			memberFromType.Value = paramValue.param[1].member[0].member1[0].value;
			DotNet.Member memberFromTarget = new DotNet.Member();
			memberFromTarget.MemberType = @"System.String";
			memberFromTarget.Name = @"EmailTarget";
			memberFromTarget.Source = paramValue.param[1].member[0].member1[1].source;
			memberFromTarget.Field = paramValue.param[1].member[0].member1[1].field;
			memberFromTarget.Value = paramValue.param[1].member[0].member1[1].value;
			memberFrom_members.Add(memberFromType); // Add the member to the collection
			memberFrom_members.Add(memberFromTarget); // Add the member to the collection
			memberFrom.SubMember = memberFrom_members;
			memberEmailInfo.SubMember.Add(memberFrom);

			paramMembers.Add(memberEmailInfo);

			DotNet.Member memberTo = new DotNet.Member();
			memberTo.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberTo.Name = @"ToField";
			memberTo.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// To, CC and BCC follow as lists, one Recipient per old entry, each giving an empty
			// array when its list is null.
			if (paramValue.param[2].member != null)
			{
				foreach (member toRecipient in paramValue.param[2].member)
				{
					DotNet.Member memberToRecipients = new DotNet.Member();
					memberToRecipients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberTo_members = new MemberCollection();
					DotNet.Member memberToType = new DotNet.Member();
					memberToType.MemberType = @"System.Int16";
					memberToType.Name = @"RecipientType";
					memberToType.Source = @"inline";
					memberToType.Value = toRecipient.member1[0].value;
					DotNet.Member memberToTarget = new DotNet.Member();
					memberToTarget.MemberType = @"System.String";
					memberToTarget.Name = @"EmailTarget";
					memberToTarget.Source = toRecipient.member1[1].source;
					memberToTarget.Value = toRecipient.member1[1].value;
					memberToTarget.Field = toRecipient.member1[1].field;
					memberTo_members.Add(memberToType); // Add the member to the collection
					memberTo_members.Add(memberToTarget); // Add the member to the collection
					memberToRecipients.SubMember = memberTo_members;
					memberTo.SubMember.Add(memberToRecipients);
				}
			}

			paramMembers.Add(memberTo);

			DotNet.Member memberCC = new DotNet.Member();
			memberCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberCC.Name = @"CCField";
			memberCC.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[3].member != null)
			{
				foreach (member ccRecipient in paramValue.param[3].member)
				{
					DotNet.Member memberCCRecipients = new DotNet.Member();
					memberCCRecipients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberCC_members = new MemberCollection();
					DotNet.Member memberCCType = new DotNet.Member();
					memberCCType.MemberType = @"System.Int16";
					memberCCType.Name = @"RecipientType";
					memberCCType.Source = @"inline";
					memberCCType.Value = ccRecipient.member1[0].value;
					DotNet.Member memberCCTarget = new DotNet.Member();
					memberCCTarget.MemberType = @"System.String";
					memberCCTarget.Name = @"EmailTarget";
					memberCCTarget.Source = ccRecipient.member1[1].source;
					memberCCTarget.Value = ccRecipient.member1[1].value;
					memberCCTarget.Field = ccRecipient.member1[1].field;
					memberCC_members.Add(memberCCType); // Add the member to the collection
					memberCC_members.Add(memberCCTarget); // Add the member to the collection
					memberCCRecipients.SubMember = memberCC_members;
					memberCC.SubMember.Add(memberCCRecipients);
				}
			}

			paramMembers.Add(memberCC);

			DotNet.Member memberBCC = new DotNet.Member();
			memberBCC.MemberType = @"Agility.Sdk.Model.Email.Recipient[]";
			memberBCC.Name = @"BccField";
			memberBCC.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			if (paramValue.param[4].member != null)
			{
				foreach (member bcc in paramValue.param[4].member)
				{
					DotNet.Member memberBccRecpients = new DotNet.Member();
					memberBccRecpients.MemberType = @"Agility.Sdk.Model.Email.Recipient";
					MemberCollection memberBCC_members = new MemberCollection();
					DotNet.Member memberBCCType = new DotNet.Member();
					memberBCCType.MemberType = @"System.Int16";
					memberBCCType.Name = @"RecipientType";
					memberBCCType.Source = @"inline";
					memberBCCType.Value = bcc.member1[0].value;
					DotNet.Member memberBCCTarget = new DotNet.Member();
					memberBCCTarget.MemberType = @"System.String";
					memberBCCTarget.Name = @"EmailTarget";
					memberBCCTarget.Source = bcc.member1[1].source;
					memberBCCTarget.Value = bcc.member1[1].value;
					memberBCCTarget.Field = bcc.member1[1].field;
					memberBCC_members.Add(memberBCCType); // Add the member to the collection
					memberBCC_members.Add(memberBCCTarget); // Add the member to the collection
					memberBccRecpients.SubMember = memberBCC_members;
					memberBCC.SubMember.Add(memberBccRecpients);
				}
			}

			paramMembers.Add(memberBCC);

			DotNet.Member memberAttachments = new DotNet.Member();
			memberAttachments.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment[]";
			memberAttachments.Name = @"Attachments";
			memberAttachments.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// Attachments come from param[5] here, whereas the send-email layout keeps them in
			// param[1].
			if (paramValue.param[5].member != null)
			{
				foreach (member attachmentParam in paramValue.param[5].member)
				{
					DotNet.Member memberAttachment = new DotNet.Member();
					memberAttachment.MemberType = @"Agility.Sdk.Model.Email.EmailAttachment";
					MemberCollection memberAttach_members = new MemberCollection();
					DotNet.Member memberAttachmentType = new DotNet.Member();
					memberAttachmentType.MemberType = @"System.Int16";
					memberAttachmentType.Name = @"AttachmentType";
					memberAttachmentType.Source = @"inline";
					memberAttachmentType.Value = attachmentParam.member1[0].value;
					DotNet.Member memberAttachmentTarget = new DotNet.Member();
					memberAttachmentTarget.Name = @"Attachment";
					memberAttachmentTarget.MemberType = @"System.String";
					memberAttachmentTarget.Source = attachmentParam.member1[1].source;
					memberAttachmentTarget.Value = attachmentParam.member1[1].value;
					memberAttachmentTarget.Field = attachmentParam.member1[1].field;
					memberAttach_members.Add(memberAttachmentType); // Add the member to the collection
					memberAttach_members.Add(memberAttachmentTarget); // Add the member to the collection
					memberAttachment.SubMember = memberAttach_members;
					memberAttachments.SubMember.Add(memberAttachment);
				}
			}

			paramMembers.Add(memberAttachments);

			DotNet.Member memberSubject = new DotNet.Member();
			memberSubject.MemberType = @"System.String";
			memberSubject.Name = @"Subject";
			memberSubject.Source = "inline";
			var subject = paramValue.param[0].member[0].value;
			VariableIdentityCollection variables = new VariableIdentityCollection();
			// Subject is slot 0 of param[0]. When its value equals its source, it becomes "{0}"
			// and the value becomes the single SubjectVariables id; otherwise it stays literal and
			// SubjectVariables is empty.
			if (paramValue.param[0].member[0].value == paramValue.param[0].member[0].source)
			{
				VariableIdentity subjectVar = new VariableIdentity { Id = paramValue.param[0].member[0].value };
				variables.Add(subjectVar);
				subject = "{0}";
			}

			memberSubject.Value = subject;
			paramMembers.Add(memberSubject);



			DotNet.Member memberBody = new DotNet.Member();
			memberBody.MemberType = @"System.String";
			memberBody.Name = @"Body";
			memberBody.Source = "inline";
			// Body uses slot 1 with the same rule, collecting into variablesb.
			var body = paramValue.param[0].member[1].value;
			VariableIdentityCollection variablesb = new VariableIdentityCollection();
			if (paramValue.param[0].member[1].value == paramValue.param[0].member[1].source)
			{
				VariableIdentity subjectVar = new VariableIdentity { Id = paramValue.param[0].member[1].value };
				variablesb.Add(subjectVar);
				body = "{0}";
			}

			memberBody.Value = body;
			paramMembers.Add(memberBody);

			DotNet.Member memberImportance = new DotNet.Member();
			memberImportance.MemberType = @"System.Int16";
			memberImportance.Name = @"Importance";
			memberImportance.Source = @"inline";
			// Priority is slot 2, mapped Low 0, Normal 1, High 2, otherwise 3, by exact
			// comparison.
			short importance = (short)3;
			if (paramValue.param[0].member[2].value == EmailPriority.Low.ToString())
			{
				importance = 0;
			}
			else if (paramValue.param[0].member[2].value == EmailPriority.Normal.ToString())
			{
				importance = 1;
			}
			else if (paramValue.param[0].member[2].value == EmailPriority.High.ToString())
			{
				importance = 2;
			}

			memberImportance.Value = importance.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberImportance);

			DotNet.Member memberDynamicImportance = new DotNet.Member();
			memberDynamicImportance.MemberType = @"System.String";
			memberDynamicImportance.Name = @"DynamicImportance";
			memberDynamicImportance.Source = @"inline";
			memberDynamicImportance.Value = string.Empty;
			// Unlike the send-email conversion, an unmatched priority is kept: with importance 3,
			// the old slot-2 entry's source, value and field move into DynamicImportance.
			if (paramValue.param[0].member[2] != null && importance == 3)
			{
				memberDynamicImportance.Source = paramValue.param[0].member[2].source;
				memberDynamicImportance.Value = paramValue.param[0].member[2].value;
				memberDynamicImportance.Field = paramValue.param[0].member[2].field;
			}

			paramMembers.Add(memberDynamicImportance);

			DotNet.Member memberFormat = new DotNet.Member();
			memberFormat.MemberType = @"System.Int16";
			memberFormat.Name = @"Format";
			memberFormat.Source = @"inline";
			// Format is slot 3: Text 0, Html 1, otherwise 2.
			short format = (short)2;
			if (paramValue.param[0].member[3].value == EmailFormat.Text.ToString())
			{
				format = 0;
			}
			else if (paramValue.param[0].member[3].value == EmailFormat.Html.ToString())
			{
				format = 1;
			}

			memberFormat.Value = format.ToString(CultureInfo.InvariantCulture);
			paramMembers.Add(memberFormat);

			DotNet.Member memberDynamicFormat = new DotNet.Member();
			memberDynamicFormat.MemberType = @"System.String";
			memberDynamicFormat.Name = @"DynamicFormat";
			memberDynamicFormat.Source = @"inline";
			memberDynamicFormat.Value = string.Empty;
			// An unmatched format, 2, likewise keeps the old slot-3 entry, with its source, value
			// and field, in DynamicFormat.
			if (paramValue.param[0].member[3] != null && format == 2)
			{
				memberDynamicFormat.Source = paramValue.param[0].member[3].source;
				memberDynamicFormat.Value = paramValue.param[0].member[3].value;
				memberDynamicFormat.Field = paramValue.param[0].member[3].field;
			}

			paramMembers.Add(memberDynamicFormat);

			DotNet.Member memberSubjectVariables = new DotNet.Member();
			memberSubjectVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberSubjectVariables.Name = @"SubjectVariables";
			memberSubjectVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// SubjectVariables and BodyVariables are built from the ids gathered above, each with
			// zero or one InputVariable, rather than from param[7] and param[6].
			if (variables != null)
			{
				foreach (VariableIdentity subjectvar in variables)
				{
					DotNet.Member memberSubjectVariable = new DotNet.Member();
					memberSubjectVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberSubjectVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberSubjectVariableId = new DotNet.Member();
					memberSubjectVariableId.MemberType = @"System.String";
					memberSubjectVariableId.Name = @"Id";
					memberSubjectVariableId.Source = "inline";
					memberSubjectVariableId.Value = subjectvar.Id;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableId);
					DotNet.Member memberSubjectVariableValue = new DotNet.Member();
					memberSubjectVariableValue.MemberType = @"System.Object";
					memberSubjectVariableValue.Name = @"Value";
					memberSubjectVariableValue.Field = memberSubjectVariableValue.Value = memberSubjectVariableValue.Source = subjectvar.Id;
					memberSubjectVariable.SubMember.Add(memberSubjectVariableValue);
					memberSubjectVariables.SubMember.Add(memberSubjectVariable);
				}
			}

			paramMembers.Add(memberSubjectVariables);

			DotNet.Member memberBodyVariables = new DotNet.Member();
			memberBodyVariables.MemberType = @"Agility.Sdk.Model.Variables.InputVariable[]";
			memberBodyVariables.Name = @"BodyVariables";
			memberBodyVariables.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
			// As with the subject, an empty variablesb gives an empty BodyVariables array.
			if (variablesb != null)
			{
				foreach (VariableIdentity bodyvar in variablesb)
				{
					DotNet.Member memberBodyVariable = new DotNet.Member();
					memberBodyVariable.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection() { };
					memberBodyVariable.MemberType = @"Agility.Sdk.Model.Variables.InputVariable";
					DotNet.Member memberBodyVariableId = new DotNet.Member();
					memberBodyVariableId.MemberType = @"System.String";
					memberBodyVariableId.Name = @"Id";
					memberBodyVariableId.Source = "inline";
					memberBodyVariableId.Value = bodyvar.Id;
					memberBodyVariable.SubMember.Add(memberBodyVariableId);
					DotNet.Member memberBodyVariableValue = new DotNet.Member();
					memberBodyVariableValue.MemberType = @"System.Object";
					memberBodyVariableValue.Name = @"Value";
					memberBodyVariableValue.Field =
						memberBodyVariableValue.Value =
						memberBodyVariableValue.Source = bodyvar.Id;
					memberBodyVariable.SubMember.Add(memberBodyVariableValue);
					memberBodyVariables.SubMember.Add(memberBodyVariable);
				}
			}

			paramMembers.Add(memberBodyVariables);

			// Attached after BodyVariables, giving the same thirteen-member emailInfo as the other
			// two methods; smtpServerName is added after it.
			parameter.Member = paramMembers;
			param.Add(parameter);

			//  Email Server
			//  This is an EmailServer node and we need to get the name of the server out of System.Config to give it a constant value
			//  smtp : SPP_SMTP_SERVER
			param.Add(
				new DalsaTix.Core.Model.DotNet.Parameter()
				{
					Direction = @"in",
					DataType = @"System.String",
					Name = @"smtpServerName",
					Field = @"SPP_SMTP_SERVER",
					Source = @"SPP_SMTP_SERVER",
					Value = @"SPP_SMTP_SERVER"
				});

			//  Done.
			return UpgradeConstants.SerializeParameters(param);
		}
	}
}
