-- schema.sql: tables of the cityserver database (MariaDB 10.11 / MySQL), one per entity that
-- CityContext.OnModelCreating maps (CityServer.DAL/src/Core/CityContext.cs), columns taken from
-- the entity classes in CityServer.DAL/src/Entity. Every table named by the raw SQL in the code
-- (Contact_centerHelper.cs statistics, SurveyHelper.cs survey statistics) is among them.
-- Rerunnable: CREATE TABLE IF NOT EXISTS. Load with: mariadb cityserver < schema.sql
SET NAMES utf8mb4;

-- users: Entity/users.cs
CREATE TABLE IF NOT EXISTS `users` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `login` VARCHAR(255) NULL,
  `surname` LONGTEXT NULL,
  `name` LONGTEXT NULL,
  `password` LONGTEXT NULL,
  `sid` VARCHAR(255) NULL,
  `last_enter` DATETIME NULL,
  `phone` VARCHAR(255) NULL,
  `email` VARCHAR(255) NULL,
  `role_id` INT NULL,
  `staff` INT NULL,
  `is_work` INT NULL,
  `change_pass` INT NULL,
  `kp_id` INT NULL,
  `execfor1` INT NULL,
  `execfor2` INT NULL,
  `execfor3` INT NULL,
  `execfor4` INT NULL,
  `execfor5` INT NULL,
  `version` INT NULL,
  `viewchange` TINYINT NULL,
  `candelete` TINYINT NULL,
  `wrong_login_tries` INT NULL,
  `deleted` TINYINT NULL,
  `canstrategic` TINYINT NULL,
  `dopcontrol_level` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- api_sess: Entity/api_sess.cs
CREATE TABLE IF NOT EXISTS `api_sess` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `userid` INT NOT NULL DEFAULT 0,
  `token` VARCHAR(255) NULL,
  `apikey` VARCHAR(255) NULL,
  `timesess` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `type_of` VARCHAR(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- clients: Entity/clients.cs
-- public field, not a property, so not a column: blocked
CREATE TABLE IF NOT EXISTS `clients` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `surname` LONGTEXT NULL,
  `name` LONGTEXT NULL,
  `middle_name` LONGTEXT NULL,
  `city_id` INT NULL,
  `tel` VARCHAR(255) NULL,
  `email` VARCHAR(255) NULL,
  `datecreate` DATETIME NULL,
  `type` INT NULL,
  `address` LONGTEXT NULL,
  `street_id` INT NULL,
  `house` LONGTEXT NULL,
  `flat` LONGTEXT NULL,
  `gmlat` DOUBLE NULL,
  `gmlng` DOUBLE NULL,
  `gender` INT NULL,
  `mobtel` VARCHAR(255) NULL,
  `social` LONGTEXT NULL,
  `check_coord` TINYINT NULL,
  `password` LONGTEXT NULL,
  `social_login` VARCHAR(255) NULL,
  `sid` VARCHAR(255) NULL,
  `addtel` VARCHAR(255) NULL,
  `avatar` LONGTEXT NULL,
  `birthday` DATETIME NULL,
  `title` LONGTEXT NULL,
  `type_id` INT NULL,
  `category_id` INT NULL,
  `statuses` LONGTEXT NULL,
  `door_code` LONGTEXT NULL,
  `entrance` INT NULL,
  `block` LONGTEXT NULL,
  `accept_rules` INT NULL,
  `messengers_flags` INT NULL,
  `sms_verification_code` VARCHAR(255) NULL,
  `from_sms` TINYINT NULL,
  `is_sms_verified` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- not_confirmed_clients: Entity/not_confirmed_clients.cs
CREATE TABLE IF NOT EXISTS `not_confirmed_clients` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `surname` LONGTEXT NULL,
  `name` LONGTEXT NULL,
  `middle_name` LONGTEXT NULL,
  `email` VARCHAR(255) NULL,
  `password` LONGTEXT NULL,
  `sid` VARCHAR(255) NULL,
  `gender` INT NULL,
  `email_confirmation_guid` VARCHAR(255) NULL,
  `email_confirmation_date` DATETIME NULL,
  `emailchange` TINYINT NULL,
  `cl_id` INT NULL,
  `oldemail` VARCHAR(255) NULL,
  `SignUpJson` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- contact_center: Entity/contact_center.cs
CREATE TABLE IF NOT EXISTS `contact_center` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `recive_date` DATETIME NULL,
  `create_date` DATETIME NULL,
  `begin_date` DATETIME NULL,
  `perform_date` DATETIME NULL,
  `target_date` DATETIME NULL,
  `date` DATETIME NULL,
  `time` TIME NULL,
  `client_id` INT NULL,
  `problem_id` INT NULL,
  `cause_id` INT NULL,
  `city_id` INT NULL,
  `street_id` INT NULL,
  `house` LONGTEXT NULL,
  `flat` LONGTEXT NULL,
  `lat` DOUBLE NULL,
  `lng` DOUBLE NULL,
  `address` LONGTEXT NULL,
  `exec_id` INT NULL,
  `note` LONGTEXT NULL,
  `date_close` DATETIME NULL,
  `perfomed` INT NULL,
  `note_close` LONGTEXT NULL,
  `close_by` INT NULL,
  `reglament` INT NULL,
  `is_critical` TINYINT NULL,
  `dopcontrol_date` DATETIME NULL,
  `dopcontrol` INT NULL,
  `dopcontrol_approve` INT NULL,
  `dopcontrol_kp_exec` INT NULL,
  `dopcontrol_approved_by` INT NULL,
  `elapsed_time` INT NULL,
  `read` TINYINT NULL,
  `read_date` DATETIME NULL,
  `close_offer` TINYINT NULL,
  `date_close_offer` DATETIME NULL,
  `change_offer` TINYINT NULL,
  `date_change_offer` DATETIME NULL,
  `strategic` TINYINT NULL,
  `user` LONGTEXT NULL,
  `is_public` TINYINT NULL,
  `approved` TINYINT NULL,
  `temp_folder` LONGTEXT NULL,
  `blocked` TINYINT NULL,
  `blocked_by` LONGTEXT NULL,
  `blocked_date` DATETIME NULL,
  `plan_date` DATETIME NULL,
  `plan_time` TIME NULL,
  `source_id` INT NULL,
  `subject_id` INT NULL,
  `type_id` INT NULL,
  `token_id` INT NULL,
  `number` VARCHAR(255) NULL,
  `performer_waiting` TINYINT NULL,
  `performer_name` LONGTEXT NULL,
  `performer_email` VARCHAR(255) NULL,
  `dopcontrol_offer` TINYINT NULL,
  `creator_user_id` INT NULL,
  `entrance` INT NULL,
  `cleint_result` LONGTEXT NULL,
  `resolution` LONGTEXT NULL,
  `door_code` LONGTEXT NULL,
  `block` LONGTEXT NULL,
  `outer_id` INT NULL,
  `execs` LONGTEXT NULL,
  `result` LONGTEXT NULL,
  `client_review` LONGTEXT NULL,
  `is_mobileapp` INT NULL,
  `is_chatbot` INT NULL,
  `applicant_score` INT NULL,
  `feedbackComment` LONGTEXT NULL,
  `not_performed` INT NULL,
  `acbboId` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- crash_works: Entity/crash_works.cs
CREATE TABLE IF NOT EXISTS `crash_works` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `type` INT NOT NULL DEFAULT 0,
  `obj_id` INT NOT NULL DEFAULT 0,
  `address` LONGTEXT NULL,
  `house` LONGTEXT NULL,
  `note` LONGTEXT NULL,
  `author_type` TINYINT NOT NULL DEFAULT 0,
  `author` INT NOT NULL DEFAULT 0,
  `time` TIME NOT NULL DEFAULT '00:00:00',
  `date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `date_end_plan` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `time_end_plan` TIME NOT NULL DEFAULT '00:00:00',
  `date_end` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `time_end` TIME NOT NULL DEFAULT '00:00:00',
  `perfomed` INT NOT NULL DEFAULT 0,
  `close_by_type` TINYINT NOT NULL DEFAULT 0,
  `close_by` INT NOT NULL DEFAULT 0,
  `note_end` LONGTEXT NULL,
  `exec` INT NOT NULL DEFAULT 0,
  `problem_id` INT NOT NULL DEFAULT 0,
  `cause_id` INT NOT NULL DEFAULT 0,
  `note_site` LONGTEXT NULL,
  `is_show` TINYINT(1) NOT NULL DEFAULT 0,
  `is_emergency` TINYINT(1) NOT NULL DEFAULT 0,
  `street_id` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_city: Entity/dir_city.cs
CREATE TABLE IF NOT EXISTS `dir_city` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `deleted` TINYINT NOT NULL DEFAULT 0,
  `name_ukr` LONGTEXT NULL,
  `IsOsm` TINYINT NOT NULL DEFAULT 0,
  `area_id` INT NULL,
  `id_visicom` VARCHAR(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_distr: Entity/dir_distr.cs
CREATE TABLE IF NOT EXISTS `dir_distr` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `city_id` INT NULL,
  `short_name` LONGTEXT NULL,
  `prefix` INT NULL,
  `deleted` TINYINT NULL,
  `name_ukr` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_street: Entity/dir_street.cs
CREATE TABLE IF NOT EXISTS `dir_street` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `type` INT NULL,
  `distr` INT NULL,
  `deleted` TINYINT NULL,
  `name_ukr` LONGTEXT NULL,
  `new_id` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_street_type: Entity/dir_street_type.cs
CREATE TABLE IF NOT EXISTS `dir_street_type` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name_short` LONGTEXT NULL,
  `name_full` LONGTEXT NULL,
  `name_short_ukr` LONGTEXT NULL,
  `name_full_ukr` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_client_category: Entity/gcc_client_category.cs
CREATE TABLE IF NOT EXISTS `gcc_client_category` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `code` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_client_status: Entity/gcc_client_status.cs
CREATE TABLE IF NOT EXISTS `gcc_client_status` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `code` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- app_config: Entity/app_config.cs
CREATE TABLE IF NOT EXISTS `app_config` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `subname` LONGTEXT NULL,
  `subname_ukr` LONGTEXT NULL,
  `type` LONGTEXT NULL,
  `type_ukr` LONGTEXT NULL,
  `lat` DOUBLE NULL,
  `lng` DOUBLE NULL,
  `zoom` TINYINT NULL,
  `phones` LONGTEXT NULL,
  `lang` VARCHAR(255) NULL,
  `bg` LONGTEXT NULL,
  `logo` LONGTEXT NULL,
  `theme` LONGTEXT NULL,
  `headerTextColor` LONGTEXT NULL,
  `headerTextShadow` LONGTEXT NULL,
  `designVersion` LONGTEXT NULL,
  `outerLinkName` LONGTEXT NULL,
  `outerLinkName_ukr` LONGTEXT NULL,
  `outerLinkHref` LONGTEXT NULL,
  `vkSecureKey` LONGTEXT NULL,
  `vkAppID` BIGINT NULL,
  `fbSecureKey` LONGTEXT NULL,
  `fbAppID` BIGINT NULL,
  `okPublicKey` LONGTEXT NULL,
  `okSecureKey` LONGTEXT NULL,
  `okAppID` BIGINT NULL,
  `vkLink` LONGTEXT NULL,
  `fbLink` LONGTEXT NULL,
  `okLink` LONGTEXT NULL,
  `twLink` LONGTEXT NULL,
  `ytLink` LONGTEXT NULL,
  `igLink` LONGTEXT NULL,
  `gpLink` LONGTEXT NULL,
  `prepaidDate` DATETIME NULL,
  `mode` TINYINT NULL,
  `version` INT NULL,
  `title` LONGTEXT NULL,
  `title_ukr` LONGTEXT NULL,
  `phonesTitle` LONGTEXT NULL,
  `phonesTitle_ukr` LONGTEXT NULL,
  `streetPlaceholder` LONGTEXT NULL,
  `streetPlaceholder_ukr` LONGTEXT NULL,
  `streetTooltip` LONGTEXT NULL,
  `streetTooltip_ukr` LONGTEXT NULL,
  `streetType` TINYINT NULL,
  `citySelectType` TINYINT NULL,
  `showNews` TINYINT NULL,
  `login_by_phone` TINYINT NULL,
  `googleMapApiPublic` LONGTEXT NULL,
  `googleMapApiAdmin` LONGTEXT NULL,
  `googleAnaliticsScript` LONGTEXT NULL,
  `report_header` LONGTEXT NULL,
  `hide_works` INT NULL,
  `area_select` INT NULL,
  `salt` LONGTEXT NULL,
  `valid` TINYINT(1) NULL,
  `smtpUseDefaultCredentials` TINYINT(1) NULL,
  `smtpHost` LONGTEXT NULL,
  `smtpPort` INT NULL,
  `smtpFrom` LONGTEXT NULL,
  `smtpEnableSsl` TINYINT(1) NULL,
  `smtpUsername` LONGTEXT NULL,
  `smtpPassword` LONGTEXT NULL,
  `send_to_exec` TINYINT NULL,
  `infobip_login` LONGTEXT NULL,
  `infobip_pass` LONGTEXT NULL,
  `required_exec` TINYINT NULL,
  `close_msg` LONGTEXT NULL,
  `positive_statuses` TINYINT NULL,
  `street_msg_ru` LONGTEXT NULL,
  `street_msg_uk` LONGTEXT NULL,
  `lanlenor_integration` TINYINT NULL,
  `lanlenor_integration_exec` INT NULL,
  `base_domain` LONGTEXT NULL,
  `messengersPhone` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_cc_problem: Entity/dir_cc_problem.cs
CREATE TABLE IF NOT EXISTS `dir_cc_problem` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `reglament` INT NULL,
  `recount` INT NULL,
  `approver` INT NULL,
  `image` LONGTEXT NULL,
  `deleted` TINYINT NULL,
  `exec` INT NULL,
  `name_ukr` LONGTEXT NULL,
  `is_public` TINYINT NULL,
  `priority` TINYINT NULL,
  `code` VARCHAR(255) NULL,
  `outerproblem` TINYINT NULL,
  `msg` LONGTEXT NULL,
  `msg_ukr` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  `about_ukr` LONGTEXT NULL,
  `position` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_cc_cause: Entity/dir_cc_cause.cs
CREATE TABLE IF NOT EXISTS `dir_cc_cause` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `id_problem` INT NOT NULL DEFAULT 0,
  `name` LONGTEXT NULL,
  `reglament_id` INT NULL,
  `deleted` TINYINT NULL,
  `exec` INT NULL,
  `name_ukr` LONGTEXT NULL,
  `is_public` TINYINT NULL,
  `code` VARCHAR(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- chatroom: Entity/chatroom.cs
CREATE TABLE IF NOT EXISTS `chatroom` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NULL,
  `close_date` DATETIME NULL,
  `lm_date` DATETIME NULL,
  `moderator` INT NOT NULL DEFAULT 0,
  `contact_id` BIGINT NULL,
  `name` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  `is_public` TINYINT NULL,
  `is_closed` TINYINT NULL,
  `chat_id` BIGINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- chat: Entity/chat.cs
CREATE TABLE IF NOT EXISTS `chat` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NULL,
  `lr_date` DATETIME NULL,
  `client_id` INT NOT NULL DEFAULT 0,
  `is_closed` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- chatline: Entity/chatline.cs
CREATE TABLE IF NOT EXISTS `chatline` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NULL,
  `room_id` BIGINT NOT NULL DEFAULT 0,
  `client_id` INT NOT NULL DEFAULT 0,
  `text` LONGTEXT NULL,
  `isread` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- cc_photo: Entity/cc_photo.cs
CREATE TABLE IF NOT EXISTS `cc_photo` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `path` LONGTEXT NULL,
  `cc_id` BIGINT NOT NULL DEFAULT 0,
  `type` LONGTEXT NULL,
  `is_from_admpanel` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_answer: Entity/survey_answer.cs
CREATE TABLE IF NOT EXISTS `survey_answer` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `client_id` INT NOT NULL DEFAULT 0,
  `template_id` BIGINT NOT NULL DEFAULT 0,
  `field_id` BIGINT NOT NULL DEFAULT 0,
  `variant_id` BIGINT NOT NULL DEFAULT 0,
  `city_id` INT NULL,
  `check_it` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_field: Entity/survey_field.cs
CREATE TABLE IF NOT EXISTS `survey_field` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  `template_id` BIGINT NOT NULL DEFAULT 0,
  `type_id` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_field_type: Entity/survey_field_type.cs
CREATE TABLE IF NOT EXISTS `survey_field_type` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_in_use: Entity/survey_in_use.cs
CREATE TABLE IF NOT EXISTS `survey_in_use` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `client_id` INT NOT NULL DEFAULT 0,
  `template_id` BIGINT NOT NULL DEFAULT 0,
  `complete` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_template: Entity/survey_template.cs
CREATE TABLE IF NOT EXISTS `survey_template` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `from_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `to_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  `lang` VARCHAR(255) NULL,
  `client_id` INT NOT NULL DEFAULT 0,
  `city_id` INT NULL,
  `is_active` TINYINT(1) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- survey_variant: Entity/survey_variant.cs
CREATE TABLE IF NOT EXISTS `survey_variant` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `about` LONGTEXT NULL,
  `field_id` BIGINT NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- alert: Entity/alert.cs
CREATE TABLE IF NOT EXISTS `alert` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `create_date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `from_date` DATETIME NULL,
  `to_date` DATETIME NULL,
  `text` LONGTEXT NULL,
  `content` LONGTEXT NULL,
  `lang` VARCHAR(255) NULL,
  `client_id` INT NOT NULL DEFAULT 0,
  `city_id` INT NULL,
  `type_id` INT NULL,
  `is_alarm` TINYINT(1) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- alert_type: Entity/alert_type.cs
CREATE TABLE IF NOT EXISTS `alert_type` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `lang` VARCHAR(255) NULL,
  `about` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_kp: Entity/dir_kp.cs
CREATE TABLE IF NOT EXISTS `dir_kp` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `type` INT NULL,
  `ceo` INT NULL,
  `manager` INT NULL,
  `email` VARCHAR(255) NULL,
  `send_email` INT NULL,
  `deleted` TINYINT NULL,
  `kp_group` INT NULL,
  `phone` VARCHAR(255) NULL,
  `city_id` INT NULL,
  `problems` LONGTEXT NULL,
  `priority` INT NOT NULL DEFAULT 0,
  `use_rating` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_cc_from: Entity/dir_cc_from.cs
CREATE TABLE IF NOT EXISTS `dir_cc_from` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_treat_type: Entity/dir_treat_type.cs
CREATE TABLE IF NOT EXISTS `dir_treat_type` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_app_source: Entity/gcc_app_source.cs
CREATE TABLE IF NOT EXISTS `gcc_app_source` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `prefix` VARCHAR(255) NULL,
  `code` INT NULL,
  `type` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_app_type: Entity/gcc_app_type.cs
CREATE TABLE IF NOT EXISTS `gcc_app_type` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `prefix` VARCHAR(255) NULL,
  `code` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_app_subject: Entity/gcc_app_subject.cs
CREATE TABLE IF NOT EXISTS `gcc_app_subject` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `prefix` VARCHAR(255) NULL,
  `code` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_app_token: Entity/gcc_app_token.cs
CREATE TABLE IF NOT EXISTS `gcc_app_token` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `prefix` VARCHAR(255) NULL,
  `code` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- cc_score_comment: Entity/cc_score_comment.cs
CREATE TABLE IF NOT EXISTS `cc_score_comment` (
  `id` BIGINT NOT NULL AUTO_INCREMENT,
  `cc_id` BIGINT NULL,
  `client_id` INT NULL,
  `score` INT NULL,
  `comment` LONGTEXT NULL,
  `created` DATETIME NULL,
  `commentdate` DATETIME NULL,
  `parent_id` BIGINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_page_about: Entity/dir_page_about.cs
CREATE TABLE IF NOT EXISTS `dir_page_about` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `title` LONGTEXT NULL,
  `title_ukr` LONGTEXT NULL,
  `text` LONGTEXT NULL,
  `text_ukr` LONGTEXT NULL,
  `priority` TINYINT NOT NULL DEFAULT 0,
  `metakeyw` LONGTEXT NULL,
  `metakeyw_ukr` LONGTEXT NULL,
  `metadesc` LONGTEXT NULL,
  `metadesc_ukr` LONGTEXT NULL,
  `show_in_footer` TINYINT NULL,
  `misc_info` TINYINT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_reglament: Entity/dir_reglament.cs
CREATE TABLE IF NOT EXISTS `dir_reglament` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `time` INT NULL,
  `name` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_kp_house: Entity/dir_kp_house.cs
CREATE TABLE IF NOT EXISTS `dir_kp_house` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `kp_id` INT NULL,
  `street_id` INT NULL,
  `house` LONGTEXT NULL,
  `first_kp_id` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- cc_comment: Entity/cc_comment.cs
CREATE TABLE IF NOT EXISTS `cc_comment` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `text` LONGTEXT NULL,
  `date` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `cc_id` BIGINT NOT NULL DEFAULT 0,
  `user_id` INT NULL,
  `changes` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- config: Entity/config.cs
CREATE TABLE IF NOT EXISTS `config` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `key` VARCHAR(255) NULL,
  `value` LONGTEXT NULL,
  PRIMARY KEY (`id`),
  UNIQUE KEY `ux_config_key` (`key`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_cc_object: Entity/dir_cc_object.cs
CREATE TABLE IF NOT EXISTS `dir_cc_object` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `owner_id` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- dir_cc_object_house: Entity/dir_cc_object_house.cs
CREATE TABLE IF NOT EXISTS `dir_cc_object_house` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `obj_id` INT NOT NULL DEFAULT 0,
  `street_id` INT NOT NULL DEFAULT 0,
  `house` LONGTEXT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- gcc_area: Entity/gcc_area.cs
CREATE TABLE IF NOT EXISTS `gcc_area` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `name` LONGTEXT NULL,
  `name_ukr` LONGTEXT NULL,
  `deleted` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- information: Entity/information.cs
CREATE TABLE IF NOT EXISTS `information` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `parent_id` INT NULL,
  `title` LONGTEXT NULL,
  `url` LONGTEXT NULL,
  `description` LONGTEXT NULL,
  `position` INT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- kp_rating: Entity/kp_rating.cs
CREATE TABLE IF NOT EXISTS `kp_rating` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `rate` INT NULL,
  `comment` LONGTEXT NULL,
  `date` DATETIME NULL,
  `kp_id` INT NULL,
  `client_id` INT NULL,
  `guest_id` VARCHAR(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- guest: Entity/guest.cs
CREATE TABLE IF NOT EXISTS `guest` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `datecreate` DATETIME NULL,
  `city_id` INT NULL,
  `street_id` INT NULL,
  `house` LONGTEXT NULL,
  `gmlat` DOUBLE NULL,
  `gmlng` DOUBLE NULL,
  `guest_id` VARCHAR(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- kp_problems: Entity/kp_problems.cs
CREATE TABLE IF NOT EXISTS `kp_problems` (
  `id` INT NOT NULL AUTO_INCREMENT,
  `KpID` INT NOT NULL DEFAULT 0,
  `ProblemID` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;
